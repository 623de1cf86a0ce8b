/*
 * A fresh run of the example in-process: a new save folder, the game's static state of an earlier
 * run forgotten, the console captured. Run sends commands as a player types them and returns what
 * they printed. Tests share static game state, so they run one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly string levels;

    /// <summary>Boots the example on the given levels file text (else the example's own file).</summary>
    public Session(string levelsText = null)
    {
        Directory.CreateDirectory(SaveFolder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        Environment.SetEnvironmentVariable("NATIVE_CLOUD_PATH", null);
        if (levelsText != null)
        {
            levels = Path.Combine(SaveFolder, "levels.txt");
            File.WriteAllText(levels, levelsText);
        }
        Console.SetOut(log);
        Restart();
    }

    /// <summary>Quits and starts the app again on the same save folder.</summary>
    public void Restart()
    {
        ForgetStatic(typeof(Game), "current");
        ForgetStatic(typeof(GameModeManager), "instance");
        ForgetStatic(typeof(Commands), "heard");
        SavegameManagerControl.save(0, UnityEngine.Vector3.zero, 0);
        ForgetStatic(typeof(PermaDeathManager), "instance");
        typeof(PermaDeathManager).GetField("stage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 1);
        PermaDeathManager.ShowGateInstant = false;
        HardcoreModeStartScene.ResetPlayerPos();
        LevelGeneratorControl.levelIndex = 1;
        App.Boot(levels);
    }

    static void ForgetStatic(Type type, string field)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, null);
    }

    /// <summary>Runs the command lines and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        int from = log.GetStringBuilder().Length;
        foreach (string line in lines) Commands.Run(line);
        return log.GetStringBuilder().ToString(from, log.GetStringBuilder().Length - from);
    }

    public string Log { get { return log.ToString(); } }

    public void Dispose()
    {
        Console.SetOut(console);
        UnityEngine.Host.Reset();
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
    }
}
