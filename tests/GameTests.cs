/*
 * Checks the game scripts through Program.Build and Program.Run, reading velocities, positions,
 * renderer values and counts straight from the stub scene. That state is static, so the tests rely
 * on the constructor rebuilding it before each test and on xUnit running one class's tests one
 * after another. Some tests call Build again mid-test to compare two runs from the same start.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    static GameObject Player { get { return GameObject.Find("Player"); } }
    static Rigidbody2D Ship { get { return Player.GetComponent<Rigidbody2D>(); } }
    static Vector3 Position(string name) { return GameObject.Find(name).transform.position; }

    /// <summary>
    /// Inverse-square pull toward every planet, with strength 50 × scale / distance². From (0, 30),
    /// Planet 0 gives 50 × 10 / 900 ≈ 0.556 straight down, and Planet 1 gives about 0.017.
    /// </summary>
    static Vector2 Pull(Vector2 position)
    {
        Vector2 pull = new Vector2(0, 0);
        foreach (GameObject planet in GameObject.FindGameObjectsWithTag("Planet"))
        {
            Vector2 toPlanet = (Vector2)planet.transform.position - position;
            pull += toPlanet / toPlanet.magnitude * 50 * planet.transform.localScale.x / toPlanet.sqrMagnitude;
        }
        return pull;
    }

    public GameTests()
    {
        Program.Build();
    }

    [Fact]
    public void ThrottleSpeedsTheShipAlongItsNoseAndLightsTheFlame()
    {
        Program.Run(20);
        // The coasting velocity from the same 20 frames is subtracted so gravity cancels and only
        // thrust remains. The tolerance covers the drift between the two paths.
        Vector2 coasting = Ship.velocity;
        Program.Build();
        Program.Run(20, "w");
        Vector2 gained = Ship.velocity - coasting;
        Assert.InRange(gained.y, 1.4f, 1.6f);
        Assert.InRange(gained.x, -0.05f, 0.05f);
        ParticleSystem fire = Player.GetComponent<ParticleSystem>();
        Assert.Equal((100f, 0.2f), (fire.emissionRate, fire.startSize));
        Program.Run(1);
        Assert.Equal((0f, 0f), (fire.emissionRate, fire.startSize));
    }

    [Fact]
    public void TurningRightIsClockwiseAndLeftTheOtherWay()
    {
        Program.Run(20, "d");
        Assert.True(Player.transform.eulerAngles.z < 0);
        Program.Build();
        Program.Run(20, "a");
        Assert.True(Player.transform.eulerAngles.z > 0);
    }

    [Fact]
    public void DampeningRampsDragToFiveAndDropsItOnRelease()
    {
        Program.Run(25, "space");
        Assert.Equal(1f, Ship.drag, 3);
        Program.Run(110, "space");
        // 25 frames (0.5 s) reach drag 1; 135 frames at that rate would give 5.4, so the range
        // checks a cap at 5.
        Assert.InRange(Ship.drag, 5f, 5.04f);
        Program.Run(1);
        Assert.Equal(0f, Ship.drag);
    }

    [Fact]
    public void TimewarpStepsBetweenPauseAndEightTimes()
    {
        PlayerMovement movement = Player.GetComponent<PlayerMovement>();
        // Each Run(1, key) is one press. Modes 0 to 4 map to scales 0, 1, 2, 4 and 8, and the
        // repeated rows check that presses past either end change nothing.
        foreach ((string key, int mode, float scale) in new[] { (".", 2, 2f), (".", 3, 4f), (".", 4, 8f), (".", 4, 8f), (",", 3, 4f), (",", 2, 2f), (",", 1, 1f), (",", 0, 0f), (",", 0, 0f) })
        {
            Program.Run(1, key);
            Assert.Equal((mode, scale), (movement.TimewarpMode, Time.timeScale));
        }
        Vector3 paused = Player.transform.position;
        Program.Run(10);
        Assert.Equal(paused, Player.transform.position);
    }

    [Fact]
    public void PlanetsPullByInverseSquareAndNotThemselves()
    {
        Program.Run(1);
        // With mass 1, no drag and scale 1, one fixed step adds exactly Pull × 0.02, computed from
        // the position before the step.
        Vector2 expected = Ship.velocity + Pull(Player.transform.position) * Time.fixedDeltaTime;
        Program.Run(1);
        Assert.Equal(expected.x, Ship.velocity.x, 4);
        Assert.Equal(expected.y, Ship.velocity.y, 4);
        Assert.False(float.IsNaN(GameObject.Find("Planet 0").GetComponent<Rigidbody2D>().velocity.x));
    }

    [Fact]
    public void PathStartsAtTheShipFadesAndHidesBehindAPlanet()
    {
        Program.Run(1);
        // The first predicted point is one 0.1 s step taken velocity first: the pull updates the
        // velocity, then the new velocity moves the point.
        Vector2 first = (Vector2)Player.transform.position + (Ship.velocity + Pull(Player.transform.position) / 10) / 10;
        Program.Run(1);
        GameObject[] dots = GameObject.FindGameObjectsWithTag("PredictionPoint");
        Assert.Equal(500, dots.Length);
        Assert.Equal(first.x, dots[0].transform.position.x, 4);
        Assert.Equal(first.y, dots[0].transform.position.y, 4);
        Assert.Equal(-130f, dots[0].transform.position.z);
        LineRenderer[] lines = dots.Select(dot => dot.GetComponent<LineRenderer>()).ToArray();
        // Dot i fades from alpha 1 − (i − 1)/500 to 1 − i/500, so dot 1 goes from 1 to 0.998 and
        // dot 499 starts at 0.004.
        Assert.Equal((1f, 0.998f), (lines[1].startColor.a, lines[1].endColor.a));
        Assert.Equal(1 - 498 / 500f, lines[499].startColor.a, 3);
        Assert.All(lines, line => Assert.Equal(0.1f, line.widthMultiplier));

        Ship.velocity = new Vector2(0, 0);
        Program.Run(1);
        int hidden = Array.FindIndex(lines, line => line.widthMultiplier == 0);
        Assert.InRange(hidden, 2, 499);
        // The last visible dot lies within 5 of Planet 0's centre and the dot before it lies
        // outside, so the path is cut at the first point that reaches the planet.
        Assert.InRange(((Vector2)dots[hidden - 1].transform.position).magnitude, 0, 5);
        Assert.InRange(((Vector2)dots[hidden - 2].transform.position).magnitude, 5, 30);
        Assert.All(lines.Skip(hidden), line => Assert.Equal(0f, line.widthMultiplier));
    }

    [Fact]
    public void MainCameraLeadsOnPositiveVelocityAndZoomsWithinLimits()
    {
        // The camera leads only along positive velocity components. A velocity of 200 in x gives a
        // lead of 3, while −50 in y gives none; the second case gives 2 in y only.
        foreach ((Vector2 velocity, float leadX, float leadY) in new[] { (new Vector2(200, -50), 3f, 0f), (new Vector2(-50, 100), 0f, 2f) })
        {
            Ship.velocity = velocity;
            Program.Run(1);
            Assert.Equal(Player.transform.position.x + leadX, Position("Main Camera").x, 1);
            Assert.Equal(Player.transform.position.y + leadY, Position("Main Camera").y, 1);
        }
        Program.Run(1, "up");
        Assert.Equal(-198f, Position("Main Camera").z, 3);
        CameraMovement movement = GameObject.Find("Main Camera").GetComponent<CameraMovement>();
        // These values sit one unit inside each limit, so landing exactly on −500 and −140 shows
        // the zoom is clamped to that range.
        movement.zoomAmount = -499;
        Program.Run(1, "down");
        Assert.Equal(-500f, Position("Main Camera").z);
        movement.zoomAmount = -141;
        Program.Run(1, "up");
        Assert.Equal(-140f, Position("Main Camera").z);
    }

    [Fact]
    public void PipCameraSitsOverTheShipFarBehind()
    {
        Program.Run(1);
        Assert.Equal(new Vector3(Player.transform.position.x, Player.transform.position.y, -1000), Position("PIP Camera"));
    }

    [Fact]
    public void StarsStandAroundTheCameraAndComeBackWhenLeftBehind()
    {
        Program.Run(1);
        StarParticle[] stars = Object.FindObjectsOfType<StarParticle>();
        Assert.Equal(5000, stars.Length);
        Assert.InRange(stars.Count(star => star.transform.localScale.x == 1), 3700, 4150);
        foreach (StarParticle star in stars)
        {
            // Moving every star far away makes them all stale at once. After one frame each star
            // must sit within 1000 of the camera on both axes, at least 100 away, at quarter
            // scale.
            star.transform.position = new Vector3(5000, 5000, 0);
        }
        Program.Run(1);
        Vector2 camera = Position("Main Camera");
        Assert.All(stars, star =>
        {
            Vector2 offset = (Vector2)star.transform.position - camera;
            Assert.True(Math.Abs(offset.x) <= 1000 && Math.Abs(offset.y) <= 1000 && offset.magnitude >= 100);
            Assert.Equal(0.25f, star.transform.localScale.x);
        });
    }
}
