using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is one world for the process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh world and a fresh save folder, with the log captured.
public abstract class GameTestBase : IDisposable
{
    readonly StringWriter mLog = new StringWriter();
    readonly TextWriter mOut = Console.Out;
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTestBase()
    {
        Console.SetOut(mLog);
        Environment.SetEnvironmentVariable("ANDROID_PERMISSION_REFUSED", null);
        Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", null);
        Environment.SetEnvironmentVariable("FIREBASE_PUSH", null);
        Billing.BillingStandIn.ClearForTest();
        GameHost.Setup(DataPath);
    }

    protected string Log => mLog.ToString();

    // Opens a scene as the start command does, in a fresh world that keeps this test's save folder.
    protected void Start(string scene = "Scene1")
    {
        GameHost.Setup(DataPath);
        GameHost.Open(scene);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            string answer = GameHost.Run(command);
            Assert.True(answer == null, command + ": " + answer);
        }
    }

    // Opens a screen from the main menu, as the menu's dev panel would, after the given state of the
    // game was set; then lets the screen run for the given seconds.
    protected void Goto(int screenIndex, Action seed = null, float settle = 0)
    {
        Start();
        seed?.Invoke();
        Run("call ScreensManager SetScreen " + screenIndex);
        for (int i = 0; i < 100 && !Log.Contains("Starting screen: " + screenIndex); i++) Run("wait 0.1");
        Assert.Contains("Starting screen: " + screenIndex, Log);
        if (settle > 0) Run("wait " + settle);
    }

    protected static GameObject Find(string name) => Host.FindActive(name);

    protected void AssertInOrder(params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            int found = Log.IndexOf(line, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "missing after position " + at + ": " + line);
            at = found + line.Length;
        }
    }

    public void Dispose()
    {
        Console.SetOut(mOut);
        Assert.Equal(0, Host.Errors);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
