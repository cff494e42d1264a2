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
    /// <summary>The data points the client at 127.0.0.1:18080; FISH_TEST_PORT moves a run to another pair of ports.</summary>
    public static readonly int HttpPort = int.Parse(Environment.GetEnvironmentVariable("FISH_TEST_PORT") ?? "18080"), SocketPort = HttpPort + 1;
    public readonly GameServer.Server Server = new GameServer.Server();
    public Host Host { get; private set; }
    public readonly string DataPath = Directory.CreateTempSubdirectory("fishgame").FullName;
    readonly StringBuilder log = new StringBuilder();
    readonly string scene;

    /// <summary>beforeBoot runs on the fresh data just before the first scene loads (e.g. to pick another branch in PackageSetting).</summary>
    public GameRun(string scene = Scenes.Boot, bool server = true, Action beforeBoot = null)
    {
        this.scene = scene;
        var writer = TextWriter.Synchronized(new StringWriter(log));
        Server.Out = writer;
        SystemInfo.deviceUniqueIdentifier = "device-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        if (server)
        {
            Server.Start(HttpPort, SocketPort);
        }
        EngineLoop.Out = writer;
        Boot(beforeBoot);
    }

    /// <summary>Quits the program and starts it again on the same device, prefs folder and server.</summary>
    public void Restart(Action beforeBoot = null)
    {
        GameCenter.POST?.StopNet();
        Boot(beforeBoot);
    }

    void Boot(Action beforeBoot)
    {
        EngineLoop.Reset();
        ResetStatics(typeof(GameCenter).Assembly);
        ResetStatics(typeof(UILabel).Assembly);
        Application.persistentDataPath = DataPath;
        foreach (var package in new[] { "EvroTixAndroidPackage", "T5126PCPackage", "SelteLorIosPackage", "SollaRenPCPackage" })
        {
            PointAtTestPort(Resources.Load("Database/" + package), 0);
        }
        beforeBoot?.Invoke();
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

    /// <summary>Boots to the login screen, logs in with a new account of that name (setup may change it first) and waits for the lobby.</summary>
    public GameServer.Account LoginToLobby(string name = "alice", string password = "secret1", Action<GameServer.Account> setup = null)
    {
        var account = Server.State.AddAccount(1, name, password, name);
        setup?.Invoke(account);
        LogIn(name, password);
        return account;
    }

    /// <summary>Waits for the login screen, logs in with an existing account and waits for the lobby.</summary>
    public void LogIn(string name = "alice", string password = "secret1")
    {
        Until(() => GameCenter.UILOGIN != null, what: "login screen");
        Do("set UILogin.accountInput " + name, "set UILogin.passwordInput " + password, "call UILogin UserLogin");
        Until(() => GameCenter.IsState(SystemStatus.Lobby) && GameCenter.UILOBBY != null, what: "lobby");
    }

    /// <summary>
    /// Logs in as alice, clicks the newbie room (or drags the room panel to the middle room and clicks that)
    /// and waits until the room is set up and its skill buttons are shown. Fish come only from the test;
    /// robots only when asked for.
    /// </summary>
    public GameServer.Account EnterRoom(Action<GameServer.Account> setup = null, bool robots = false, bool middle = false)
    {
        Server.State.FishSeconds = 0;
        Server.State.FormationEverySeconds = 0;
        Server.State.VersionValues["applyrobotsystem"] = robots ? "true" : "false";
        var account = LoginToLobby(setup: setup);
        if (middle)
        {
            Do("call UIScrollView MoveRelative -1.2,0,0");
            Frames(2);
        }
        Do(middle ? "send PVEMiddle OnClick" : "send PVENewbie OnClick");
        Until(() => GameCenter.gameSceneReady && GameObject.Find("SkillRage") != null, what: "room");
        Frames(2);
        return account;
    }

    /// <summary>Waits for the alert box, checks its text and presses its OK button.</summary>
    public void Ok(string content, double seconds = 15)
    {
        Until(() => GameCenter.ALERT.isShowing, seconds, "alert " + content);
        Xunit.Assert.Equal(content, GameCenter.ALERT.content);
        Do("call AlertBox OnOk");
    }

    /// <summary>How many messages of that type the server has received.</summary>
    public int Received(string type)
    {
        return Server.Socket.Received().Count(m => m.Type == type);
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

    static void PointAtTestPort(object value, int depth)
    {
        if (value == null || depth > 6)
        {
            return;
        }
        if (value is System.Collections.IList list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is string text)
                {
                    list[i] = text.Replace("127.0.0.1:18080", "127.0.0.1:" + HttpPort);
                }
                else if (list[i] != null)
                {
                    var item = list[i];
                    PointAtTestPort(item, depth + 1);
                    list[i] = item;
                }
            }
            return;
        }
        foreach (var field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(string))
            {
                field.SetValue(value, ((string)field.GetValue(value))?.Replace("127.0.0.1:18080", "127.0.0.1:" + HttpPort));
            }
            else if (!field.FieldType.IsPrimitive && !field.FieldType.IsEnum && !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
            {
                var inner = field.GetValue(value);
                PointAtTestPort(inner, depth + 1);
                if (field.FieldType.IsValueType)
                {
                    field.SetValue(value, inner);
                }
            }
        }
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
            if (type.TypeInitializer != null)
            {
                // Reflection will not run a static constructor twice; a call from IL does.
                var rerun = new System.Reflection.Emit.DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
        }
    }
}

/// <summary>Another player's program, as bare socket lines: a new account logged in with a token; the lines it receives are kept.</summary>
public sealed class Peer : IDisposable
{
    readonly System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient("127.0.0.1", GameRun.SocketPort);
    readonly StreamWriter writer;
    readonly List<string> lines = new List<string>();
    public readonly GameServer.Account Account;

    public Peer(GameRun run, string name)
    {
        string token;
        lock (run.Server.Sync)
        {
            Account = run.Server.State.AddAccount(1, name, "secret1", name);
            token = run.Server.State.NewToken(Account);
        }
        writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        var reader = new StreamReader(client.GetStream());
        new Thread(() =>
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (lines) lines.Add(line);
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        Send("TokenLogin", token, 11);
        if (!SpinWait.SpinUntil(() => Got("\"type\":\"ItemList\""), 5000))
        {
            throw new Xunit.Sdk.XunitException(name + " not logged in");
        }
    }

    public void Send(string type, params object[] args) => writer.WriteLine(System.Text.Json.JsonSerializer.Serialize(new { type, args }));

    public bool Got(string text)
    {
        lock (lines) return lines.Any(l => l.Contains(text));
    }

    public void Dispose() => client.Close();
}
