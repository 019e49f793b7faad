/*
 * Runs the game scripts headless over the stub engine's static scene, input and time. Build must
 * come first: it resets that shared state and assembles the ship, two planets, both cameras, the
 * path object and two prefabs. Run then repeats the engine's frame order: set input and deltaTime,
 * call Start on new behaviours, step physics, then call Update. Main feeds Run commands from
 * standard input and prints the state after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Maps each console word to the input it drives and the amount it adds. Words that share a
    /// name add up, so "w s" leaves Throttle at 0.
    /// </summary>
    static readonly Dictionary<string, (string name, float value)> keyMap = new Dictionary<string, (string, float)>
    {
        ["w"] = ("Throttle", 1), ["s"] = ("Throttle", -1), ["a"] = ("Horizontal", -1), ["d"] = ("Horizontal", 1),
        ["space"] = ("Dampen", 1), ["."] = ("Timewarp", 1), [","] = ("Timewarp", -1),
        ["up"] = ("Mouse ScrollWheel", 0.1f), ["down"] = ("Mouse ScrollWheel", -0.1f),
    };
    static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

    public static void Main()
    {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A line is accepted only if its first word is a whole number above zero and every
            // later word is a keyMap key. Otherwise the usage line is printed and the line is
            // skipped.
            if (words.Length == 0 || !uint.TryParse(words[0], out uint frames) || frames == 0 || !words.Skip(1).All(keyMap.ContainsKey))
            {
                Console.WriteLine("expected: <frames> [w|s|a|d|space|.|,|up|down]...");
                continue;
            }
            Run((int)frames, words.Skip(1).ToArray());
            Print();
        }
    }

    public static void Build()
    {
        // Resetting every shared static first lets Build run again, as each test does, with
        // nothing left over from the last run.
        GameObject.scene.Clear();
        started.Clear();
        Time.timeScale = 1;
        Hold(new string[0], false);

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector2(0, 30);
        // This is the circular-orbit speed at radius 30 around Planet 0 under the pull that
        // GameTests.Pull models: 50 × 10 / 30² = 0.556, and sqrt(0.556 × 30) ≈ 4.08, heading left.
        player.AddComponent<Rigidbody2D>().velocity = new Vector2(-(float)Math.Sqrt(50 * 10 / 30.0), 0);
        player.AddComponent<PlayerMovement>().rocketFire = player.AddComponent<ParticleSystem>();
        for (int i = 0; i < 2; i++)
        {
            GameObject planet = new GameObject("Planet " + i) { tag = "Planet" };
            planet.transform.position = new Vector2(300 * i, 0);
            planet.transform.localScale = new Vector3(10 + 20 * i, 10 + 20 * i, 1);
            planet.AddComponent<Planet>();
            // Simulate divides force by mass, so a mass of a million keeps the planets nearly
            // still.
            planet.AddComponent<Rigidbody2D>().mass = 1e6f;
        }
        GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
        main.AddComponent<Camera>();
        main.AddComponent<CameraMovement>();
        main.AddComponent<StarSpawner>();
        GameObject pip = new GameObject("PIP Camera");
        pip.AddComponent<Camera>();
        pip.AddComponent<PIPCamera>();
        new GameObject("Projectile Path").AddComponent<ProjectilePath>();

        Prefab("PredictionPoint").AddComponent<LineRenderer>().gameObject.tag = "PredictionPoint";
        Prefab("StarParticleObject").AddComponent<StarParticle>();
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // Out of the scene, the template is never found, started or updated; only copies made
        // through Resources.prefabs join the scene.
        GameObject.scene.Remove(prefab);
        Resources.prefabs[name] = prefab;
        return prefab;
    }

    static void Hold(string[] keys, bool firstFrame)
    {
        Input.axes.Clear();
        Input.held.Clear();
        Input.down.Clear();
        foreach (string key in keys)
        {
            (string name, float value) = keyMap[key];
            Input.axes[name] = Input.GetAxis(name) + value;
            Input.held.Add(name);
            Input.held.Add(key);
        }
        if (firstFrame)
        {
            // Buttons read as just pressed only on a command's first frame, so "5 ." steps
            // timewarp once.
            Input.down.UnionWith(Input.held);
        }
    }

    public static void Run(int frames, params string[] keys)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            Hold(keys, frame == 0);
            // This sets how many fixed steps follow: scale 1 gives 0.02 and one step, scale 2
            // gives 0.04 and two steps, and scale 0 gives none, which freezes all bodies.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            MonoBehaviour[] fresh;
            // Loops until a pass finds nothing new, since a Start may create objects whose
            // behaviours also need Start.
            while ((fresh = Object.FindObjectsOfType<MonoBehaviour>().Where(started.Add).ToArray()).Length > 0)
            {
                Call(fresh, "Start");
            }
            for (float time = Time.deltaTime; time >= Time.fixedDeltaTime; time -= Time.fixedDeltaTime)
            {
                Call(Object.FindObjectsOfType<MonoBehaviour>(), "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Call(Object.FindObjectsOfType<MonoBehaviour>(), "Update");
        }
    }

    static void Call(MonoBehaviour[] behaviours, string message)
    {
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Only non-public instance methods are found, and they are invoked with no arguments;
            // a behaviour that lacks the method is skipped.
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    static void Print()
    {
        GameObject player = GameObject.Find("Player");
        Rigidbody2D rigid = player.GetComponent<Rigidbody2D>();
        ParticleSystem fire = player.GetComponent<ParticleSystem>();
        GameObject[] dots = GameObject.FindGameObjectsWithTag("PredictionPoint");
        // Dots set to zero width are hidden, so only the visible path is counted and its end
        // printed.
        GameObject[] shown = dots.Where(dot => dot.GetComponent<LineRenderer>().widthMultiplier > 0).ToArray();
        Console.WriteLine($"warp {player.GetComponent<PlayerMovement>().TimewarpMode}, time scale {Time.timeScale}");
        Console.WriteLine($"  ship {player.transform.position} velocity {rigid.velocity} rotation {player.transform.eulerAngles.z:F1} drag {rigid.drag:F2}, flame {fire.emissionRate} size {fire.startSize}");
        Console.WriteLine($"  camera {GameObject.Find("Main Camera").transform.position}, PIP {GameObject.Find("PIP Camera").transform.position}");
        Console.WriteLine($"  path {shown.Length} of {dots.Length} dots, ends {shown.Last().transform.position}; stars {Object.FindObjectsOfType<StarParticle>().Length}");
    }
}
