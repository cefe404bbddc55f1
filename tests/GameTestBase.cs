using System;
using System.IO;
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
        GameHost.Setup(DataPath);
    }

    protected string Log => mLog.ToString();

    public void Dispose()
    {
        Console.SetOut(mOut);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
