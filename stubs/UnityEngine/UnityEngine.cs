// Stand-in for the Unity engine: it renders nothing. It keeps the scene, the prefabs, the input and
// the time that the host sets, and moves 2D bodies; only what the scripts and the example call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public static T[] FindObjectsOfType<T>() where T : Object => GameObject.scene.SelectMany(o => o.components).OfType<T>().ToArray();

        /// <summary>
        /// Unity names the copy with a "(Clone)" suffix, applies the rotation and copies child
        /// objects. This stub keeps the name, ignores the rotation and copies components with
        /// MemberwiseClone, so array fields stay shared with the source.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            foreach (Component part in source.components.Skip(1))
            {
                copy.Add((Component)part.MemberwiseClone());
            }
            copy.transform.position = position;
            copy.transform.localScale = source.transform.localScale;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public static List<GameObject> scene = new List<GameObject>();
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component part)
        {
            part.gameObject = this;
            components.Add(part);
            return part;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => scene.Find(o => o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 up
        {
            get
            {
                double angle = eulerAngles.z * System.Math.PI / 180;
                return new Vector3(-(float)System.Math.Sin(angle), (float)System.Math.Cos(angle), 0);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float mass = 1;
        internal Vector2 force;
        internal float torque, angularVelocity;

        public void AddForce(Vector2 force) => this.force += force;

        public void AddTorque(float torque) => this.torque += torque;
    }

    public static class Physics2D
    {
        /// <summary>
        /// No gravity is applied here, unlike Unity's Physics2D with its default downward gravity.
        /// Torque is also divided by mass here rather than by rotational inertia.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity = (body.velocity + body.force / body.mass * step) / (1 + body.drag * step);
                body.angularVelocity += body.torque / body.mass * step;
                body.force = new Vector2(0, 0);
                body.torque = 0;
                body.transform.position += (Vector3)(body.velocity * step);
                body.transform.eulerAngles.z += body.angularVelocity * step * 180 / (float)System.Math.PI;
            }
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// With no object tagged MainCamera this throws, whereas Unity's Camera.main returns null.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>();
    }

    public class ParticleSystem : Component
    {
        public float emissionRate, startSize;
    }

    public class LineRenderer : Component
    {
        public Color startColor, endColor;
        public float widthMultiplier = 1;
        public Vector3[] positions;

        public void SetPositions(Vector3[] positions) => this.positions = positions;
    }

    public static class Resources
    {
        public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        /// <summary>
        /// A missing path throws KeyNotFoundException here, whereas Unity's Resources.Load returns
        /// null.
        /// </summary>
        public static Object Load(string path) => prefabs[path];
    }

    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

        /// <summary>
        /// An undefined axis gives 0 here, whereas Unity throws an ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetButton(string buttonName) => held.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static bool GetKey(string name) => held.Contains(name);
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float sqrMagnitude => x * x + y * y;
        public float magnitude => (float)System.Math.Sqrt(sqrMagnitude);
        public Vector2 normalized => this / magnitude;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }
}
