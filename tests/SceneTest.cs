using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew on the scene that the start builds, with the log captured; no
// frame has run yet.
public abstract class SceneTest : IDisposable
{
    readonly TextWriter stdout = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Engine.Clear();
        AdManagerNew.isAdInfoLoaded = AdManagerNew.bAdvOpen = AdManagerNew.isShowFakeAd = false;
        AdManagerNew.adPointsInfo.Clear();
        Console.SetOut(log);
        Scene.Build();
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
    }

    protected static void Send(string name, string method, object value = null)
    {
        GameObject.Find(name).SendMessage(method, value);
    }

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f) Engine.Frame(0.05f);
    }

    // Frames of a hundredth of a second while a download goes on, for at most three seconds.
    protected static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Thread.Sleep(10);
            Engine.Frame(0.01f);
        }
        Assert.True(done());
    }
}
