using System.Reflection;
using System.Text;
using Start;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>
/// One run of the program as the start joins it: a fresh engine and fresh game statics, the server
/// stand-in on its loopback ports, a prefs folder of its own, and the host's typed input.
/// </summary>
public sealed class GameRun : IDisposable
{
    public const int HttpPort = 18080, SocketPort = 18081;
    public readonly GameServer.Server Server = new GameServer.Server();
    public readonly Host Host;
    public readonly string DataPath = Directory.CreateTempSubdirectory("fishgame").FullName;
    readonly StringBuilder log = new StringBuilder();

    public GameRun(string scene = Scenes.Boot, bool server = true)
    {
        EngineLoop.Reset();
        ResetStatics(typeof(GameCenter).Assembly);
        ResetStatics(typeof(UILabel).Assembly);
        var writer = TextWriter.Synchronized(new StringWriter(log));
        EngineLoop.Out = writer;
        Server.Out = writer;
        Application.persistentDataPath = DataPath;
        SystemInfo.deviceUniqueIdentifier = "device-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        if (server)
        {
            Server.Start(HttpPort, SocketPort);
        }
        Host = new Host(scene);
    }

    /// <summary>What the program and the server printed so far.</summary>
    public string Log
    {
        get { lock (log) { return log.ToString(); } }
    }

    public void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Do(line);
        }
    }

    /// <summary>Runs frames until the condition holds; fails the test with the log when it does not.</summary>
    public void Until(Func<bool> condition, double seconds = 15, string what = "condition")
    {
        if (!Host.RunUntil(condition, seconds))
        {
            throw new Xunit.Sdk.XunitException($"{what} not reached in {seconds}s\n{Tail()}");
        }
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    string Tail()
    {
        var text = Log;
        return text.Length > 6000 ? text.Substring(text.Length - 6000) : text;
    }

    public void Dispose()
    {
        GameCenter.POST?.StopNet();
        EngineLoop.Reset();
        Server.Stop();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }

    /// <summary>Puts every static field of the assembly's game and library types back to its first value.</summary>
    static void ResetStatics(Assembly assembly)
    {
        foreach (var type in assembly.GetTypes())
        {
            if (type.ContainsGenericParameters || (type.Namespace ?? "").StartsWith("UnityEngine"))
            {
                continue;
            }
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, null);
                }
            }
            type.TypeInitializer?.Invoke(null, null);
        }
    }
}
