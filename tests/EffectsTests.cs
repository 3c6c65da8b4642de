/*
 * Tests effect and demo components on the stubbed engine: each test resets EngineHost, builds
 * objects inside EngineHost.Build, moves time on with Wait or Frame, and checks what was
 * destroyed, hidden, moved or printed. Printed captures console output so that logged lines can be
 * counted and parsed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    static T Add<T>(string name, Transform parent = null) where T : Component => Make.Obj(name, parent).AddComponent<T>();

    static ParticleSystem Particles(string name, Transform parent, float duration)
    {
        var p = Add<ParticleSystem>(name, parent);
        p.duration = duration;
        return p;
    }

    [Fact]
    public void ExplosionAndParticleEffectsRemoveOrHideThemselves()
    {
        EngineHost.Reset();
        GameObject explode = null, holder = null, smoke = null, spark = null;
        EngineHost.Build(() =>
        {
            explode = Add<RocketExplode>("Explode").gameObject;
            Make.Animator(explode, Make.Clip("Explode", 1, (1f, "onEnd")));
            Particles("Fire", explode.transform, 3);
            holder = Add<CFX_AutodestructWhenNoChildren>("Holder").gameObject;
            smoke = Particles("Smoke", holder.transform, 1).gameObject;
            smoke.AddComponent<CFX_AutoDestructShuriken>();
            spark = Particles("Spark", null, 1).gameObject;
            spark.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        });
        // At 0.9 s everything still exists. By 1.6 s Explode is gone after its clip's onEnd at 1
        // s, though its Fire child lives 3 s. Smoke's 1 s has ended, Holder has gone with its only
        // child, and Spark, which only deactivates, is inactive.
        EngineHost.Wait(0.9f);
        Assert.True(explode != null && holder != null && smoke != null && spark.activeSelf);
        EngineHost.Wait(0.7f);
        Assert.True(explode == null && smoke == null && holder == null);
        Assert.True(spark != null && !spark.activeSelf);

        var fx = Make.Obj("Fx");
        var sparks = Particles("Sparks", fx.transform, 1);
        // The 1 s system is dead by 1.5 s with emission off, and one frame after
        // CFX_ShurikenThreadFix is added both are back on.
        EngineHost.Wait(1.5f);
        fx.AddComponent<CFX_ShurikenThreadFix>();
        Assert.False(sparks.enableEmission || sparks.IsAlive());
        EngineHost.Frame();
        Assert.True(sparks.enableEmission && sparks.IsAlive());
    }

    [Fact]
    public void MotionComponentsSpinOrbitAndMoveInARandomDirection()
    {
        EngineHost.Reset();
        Transform thunder = null, rotor = null, camera = null;
        Transform[] dirs = null, movers = null;
        EngineHost.Build(() =>
        {
            thunder = Add<CrossThunder>("Thunder").transform;
            rotor = Add<CFX_AutoRotate>("Rotor").transform;
            rotor.GetComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
            var orbit = Add<CFX_Demo_RotateCamera>("Camera");
            orbit.rotationCenter = Make.Obj("Centre", null, 5, 0).transform;
            orbit.speed = 90;
            camera = orbit.transform;
            camera.position = new Vector3(15, 0, 0);
            dirs = new[] { Add<CFX_Demo_RandomDir>("Dir1").transform, Add<CFX_Demo_RandomDir>("Dir2").transform };
            movers = new[] { Add<CFX_Demo_RandomDirectionTranslate>("Move1"), Add<CFX_Demo_RandomDirectionTranslate>("Move2") }
                .Select(m => { m.axis = new Vector3(1, 1, 0); m.speed = 2; return m.transform; }).ToArray();
        });
        // After 1 s Thunder has turned 30 degrees and Rotor 90. The camera, 10 from the centre at
        // (5, 0, 0), has gone a quarter turn at 90 degrees a second, from (15, 0, 0) to (5, 0,
        // -10).
        EngineHost.Wait(1);
        Assert.Equal(30, thunder.eulerAngles.z, 1);
        Assert.Equal(90, rotor.eulerAngles.z, 1);
        Assert.Equal(new[] { 5f, 0, -10 }, new[] { camera.position.x, camera.position.y, camera.position.z }, new Near());
        Assert.All(dirs, d => Assert.True(d.eulerAngles.x < 0.01f && d.eulerAngles.z < 0.01f));
        Assert.NotEqual(dirs[0].eulerAngles.y, dirs[1].eulerAngles.y);
        // At speed 2 a mover is at most 2 (plus a margin) from the origin after 1 s and twice as
        // far after 2 s, so each moves straight at constant speed.
        var after1 = movers.Select(m => m.position).ToArray();
        Assert.NotEqual(after1[0], after1[1]);
        Assert.All(after1, p => Assert.True(p.z == 0 && p.magnitude > 0 && p.magnitude <= 2.01f));
        EngineHost.Wait(1);
        for (int i = 0; i < 2; i++)
            Assert.Equal(new[] { 2 * after1[i].x, 2 * after1[i].y }, new[] { movers[i].position.x, movers[i].position.y }, new Near());
    }

    class Near : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => Math.Abs(a - b) < 0.01f;
        /// <summary>
        /// Every float hashes alike, so values within 0.01, which Equals counts as equal, never
        /// differ in hash.
        /// </summary>
        public int GetHashCode(float f) => 0;
    }

    /// <summary>
    /// The writer is passed to run so it can read what has been printed so far; finally restores
    /// the old Console.Out even if run throws.
    /// </summary>
    static string Printed(Action<StringWriter> run)
    {
        var before = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { run(text); } finally { Console.SetOut(before); }
        return text.ToString();
    }

    static string[] Lines(string printed) => printed.Split('\n', StringSplitOptions.RemoveEmptyEntries);

    [Fact]
    public void FpsDisplayLogsTheFrameRate()
    {
        EngineHost.Reset();
        EngineHost.Build(() => Add<FPSDisplayScript>("FPS"));
        // Six frames about 16 ms apart give three logged rates; the first is not range-checked,
        // and the others must lie from 10 to 63.
        var rates = Lines(Printed(_ => { for (int i = 0; i < 6; i++) { Thread.Sleep(16); EngineHost.Frame(); } }))
            .Select(float.Parse).ToArray();
        Assert.Equal(3, rates.Length);
        Assert.All(rates.Skip(1), r => Assert.InRange(r, 10, 63));
    }

    // Runs frames until Test logs its end time, up to 30 seconds; returns its log lines.
    static string[] RunTest(Func<int> answered, out int answeredAtEnd)
    {
        EngineHost.Reset();
        int exceptions = EngineHost.exceptions, atEnd = -1;
        var clock = Stopwatch.StartNew();
        var lines = Lines(Printed(text =>
        {
            EngineHost.Build(() => Add<Test>("Test"));
            while (atEnd < 0 && clock.Elapsed.TotalSeconds < 30)
            {
                EngineHost.Frame();
                // Once a second line has been printed, the answer count is read at once, which
                // ends the loop because any count, even 0, is not below 0.
                if (Lines(text.ToString()).Length == 2) atEnd = answered();
            }
        }));
        Assert.Equal(exceptions, EngineHost.exceptions);
        answeredAtEnd = atEnd;
        return lines;
    }

    [Fact]
    public void TestLogsTheTimeWhenAllThousandRequestsHaveAnswered()
    {
        int answered = 0;
        var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:8080/");
        server.Start();
        var serving = Task.Run(() =>
        {
            while (server.IsListening)
            {
                // Each request gets two fixed bytes. GetContext throws once Stop is called, which
                // ends the loop. Interlocked is used because the test thread reads the count.
                try { var c = server.GetContext(); c.Response.OutputStream.Write(new byte[] { 111, 107 }); c.Response.Close(); }
                catch (Exception) { break; }
                Interlocked.Increment(ref answered);
            }
        });
        string[] lines;
        int atEnd;
        try { lines = RunTest(() => answered, out atEnd); }
        finally { server.Stop(); serving.Wait(5000); }
        // All 1000 requests had been answered when Test printed its second line.
        Assert.Equal(1000, atEnd);
        Assert.Equal(2, lines.Length);
        Assert.All(lines, l => Assert.Matches(@"\d:\d+$", l));

        // With the listener stopped nothing here answers, and Test must still print its two lines.
        lines = RunTest(() => 0, out atEnd);
        Assert.Equal(0, atEnd);
        Assert.Equal(2, lines.Length);
    }
}
