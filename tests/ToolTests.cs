/*
 * Checks the debug tooling and the path-table export. The first test turns on the log-file and
 * GC-watch settings before boot and logs into the lobby. It then checks the session log against
 * the traffic, compares the data viewer's fields with GameCenter and flips the debugger's switches
 * through run.Do commands. The second test builds a SceneContainer from the PathConfigDatabase
 * asset and exports it through the start program into a temporary file. It then reads that file
 * back from disk and from text, and compares scene types and one fish's values and paths.
 */
using UnityEngine;
using Xunit;

namespace Tests;

public class ToolTests
{
    /// <summary>
    /// With the debug settings on, the session log file records the HTTP requests (password masked) and
    /// the socket traffic, the data viewer mirrors the live state, and the debugger's one-shot switches,
    /// typed as the inspector sets them, run their action once.
    /// </summary>
    [Fact]
    public void DebugSwitchesActOnceAndTheLogFileRecordsTheSession()
    {
        // The callback edits the loaded GameSetting asset before the game starts, so the log is on
        // from the session's first line.
        using var run = new GameRun(beforeBoot: () =>
        {
            var setting = (GameSetting)Resources.Load("Database/GameSetting");
            setting.DebugSetting.IsWriteLogFile = true;
            setting.DebugSetting.IsGCWatchInfo = true;
        });
        run.LoginToLobby("dora");
        run.Until(() => GameCenter.IsGotPromoEvents, what: "the lobby's promo events");
        run.Frames(2);
        string logFile = Path.Combine(run.DataPath, "systemLog.txt");
        // This snapshot is the baseline, and later PromoEventsInit counts are differences from it,
        // so the lobby's own exchange is not counted.
        string[] before = File.ReadAllLines(logFile);
        Assert.StartsWith("New Session Start!!", before[0]);
        Assert.Contains(before, l => l.StartsWith("[ HttpRequest ]") && l.Contains("password=***"));
        Assert.DoesNotContain(before, l => l.Contains("secret1"));
        Assert.Contains(before, l => l.StartsWith("[ PostOutBox ]") && l.Contains("TokenLogin"));
        Assert.Contains(before, l => l.StartsWith("[ PostInBox ]") && l.Contains("TokenLogin"));

        var viewer = UnityEngine.Object.FindObjectOfType<GameControlDataViewer>();
        // Same checks references, so the viewer must hold the live objects.
        Assert.Same(GameCenter.NowUser, viewer.mainUser);
        Assert.Same(GameCenter.SystemConnectionStatus, viewer.myConnectionStatus);
        Assert.Equal(GameCenter.NowUserMailList.Values, viewer.NowUserMailList);

        // The IntoShip case asks for the promo events.
        var debuger = UnityEngine.Object.FindObjectOfType<GameControlDebuger>();
        run.Do("set GameControlDebuger.testActionName IntoShip", "set GameControlDebuger.testActionTiggerII true");
        // Waits until the incoming PromoEventsInit lines outnumber the baseline, which shows a
        // reply to a new request has arrived.
        run.Until(() => File.ReadAllLines(logFile).Count(l => l.StartsWith("[ PostInBox ]") && l.Contains("PromoEventsInit")) > before.Count(l => l.StartsWith("[ PostInBox ]") && l.Contains("PromoEventsInit")), what: "promo events asked again");
        run.Frames(1);
        // One frame later the trigger is false again, and outgoing PromoEventsInit lines grew by
        // exactly one. For example, a baseline of 1 becomes 2, so the action ran once.
        Assert.False(debuger.testActionTiggerII);
        Assert.Equal(1, File.ReadAllLines(logFile).Count(l => l.StartsWith("[ PostOutBox ]") && l.Contains("PromoEventsInit")) - before.Count(l => l.StartsWith("[ PostOutBox ]") && l.Contains("PromoEventsInit")));
        // The viewer's event status array has one entry per promo event on the server.
        Assert.Equal(run.Server.State.PromoEvents.Count, viewer.myEventStatus.Length);

        run.Do("set GameControlDebuger.testAndroidEscapeKey true");
        run.Frames(1);
        Assert.True(GameCenter.ALERT.isShowing);
        Assert.Equal(GameCenter.DD.GetText("S_GoToLoginComfirm"), GameCenter.ALERT.content);
        // The alert is cancelled before the next switch is tested.
        run.Do("call AlertBox OnCancel");

        run.Do("set GameControlDebuger.testNetStop true");
        run.Frames(1);
        Assert.False(GameCenter.POST.GetNetStatus());
    }

    /// <summary>The fish/path table becomes one XML scene entry per scene type, exported by the start, loaded and read from text alike.</summary>
    [Fact]
    public void PathTableExportsOneSceneEntryPerSceneTypeAndReadsItBack()
    {
        // No GameRun here; only the engine loop is reset before the assets are loaded.
        EngineLoop.Reset();
        var database = (PathConfigDatabase)Resources.Load("Database/PathConfigDatabase");
        SceneContainer container = database.GetSceneContainer();

        // The scene list follows enum order, one entry per SceneDetailType value, with the type
        // stored as its int.
        Assert.Equal(Enum.GetValues<SceneDetailType>().Select(t => (int)t), container.sceneList.Select(s => s.type));
        // Index 2 is matched below against the PVEPro fish count, so pro is that scene's entry.
        XMLSceneInfo newbie = container.sceneList[0], pro = container.sceneList[2];
        Assert.DoesNotContain(newbie.fishes, f => f.id == "F010");
        XMLFishInfo large = pro.fishes.Single(f => f.id == "F010");
        Assert.Equal(new[] { "L01", "L02" }, large.paths.Select(p => p.id));
        // A fish is written into a scene only if its sceneList names that scene.
        Assert.Equal(database.FishWithPathList.Count(f => f.sceneList.Contains(SceneDetailType.PVEPro)), pro.fishes.Length);

        string folder = Directory.CreateTempSubdirectory("fishpaths").FullName;
        try
        {
            string file = Path.Combine(folder, "paths.xml");
            // The 100000 spaces make the export write over existing content, and the read-back
            // below must still parse.
            File.WriteAllText(file, new string(' ', 100000));
            Start.Program.Main(new[] { "--export-paths", file });
            string xml = File.ReadAllText(file);
            Assert.Contains("<Scene type=\"3\">", xml);
            // Loading from the file and parsing the text must give the same scenes, sizes, counts
            // and path durations.
            foreach (SceneContainer read in new[] { SceneContainer.Load(file), SceneContainer.LoadFromText(xml) })
            {
                Assert.Equal(container.sceneList.Select(s => s.type), read.sceneList.Select(s => s.type));
                XMLFishInfo back = read.sceneList[2].fishes.Single(f => f.id == "F010");
                Assert.Equal((large.size, large.weight, large.minCount, large.maxCount), (back.size, back.weight, back.minCount, back.maxCount));
                Assert.Equal(large.paths.Select(p => (p.id, p.duration)), back.paths.Select(p => (p.id, p.duration)));
            }
        }
        finally
        {
            // The recursive delete removes the exported file as well, even when an assertion has
            // failed.
            Directory.Delete(folder, true);
        }
    }
}
