/*
 * Runs a GameStateControl from a MonoBehaviour's Update over EngineLoop frames, checking the order
 * of one keyed state's callbacks, that an unknown key runs none and that adding a key twice
 * throws.
 */
using UnityEngine;
using Xunit;

namespace Tests;

/// <summary>The sub-state machine GameControl runs once a frame: enter once, update each frame, exit at once and re-arm enter.</summary>
public class StateMachineTests
{
    /// <summary>
    /// ExecuteState runs whatever Key holds on each frame, so changing Key switches the state being
    /// run.
    /// </summary>
    class Driver : MonoBehaviour
    {
        public GameStateControl Control = new GameStateControl();
        public string Key = "Loading_Idle";
        void Update() { Control.ExecuteState(Key); }
    }

    [Fact]
    public void EnterUpdateExitFollowTheFrames()
    {
        EngineLoop.Reset();
        var calls = new List<string>();
        var driver = new GameObject("Driver").AddComponent<Driver>();
        driver.Control.Init();
        driver.Control.AddState("Loading_Idle", new GameState(() => calls.Add("enter"), () => calls.Add("update"), () => calls.Add("exit")));

        // Three frames give enter followed by two updates, so the first frame runs enter and not
        // update.
        for (int i = 0; i < 3; i++) EngineLoop.Frame();
        Assert.Equal(new[] { "enter", "update", "update" }, calls);

        // Exit is recorded at once, and the next frame runs enter again rather than update.
        driver.Control.ExecuteStateExit("Loading_Idle");
        EngineLoop.Frame();
        Assert.Equal(new[] { "enter", "update", "update", "exit", "enter" }, calls);

        // No state is stored under this key, so the frame adds no calls and the count stays at 5.
        driver.Key = "Loading_Unknown";
        EngineLoop.Frame();
        Assert.Equal(5, calls.Count);
        Assert.Throws<ArgumentException>(() => driver.Control.AddState("Loading_Idle", new GameState()));
        // Resetting again keeps frames and objects from carrying into other tests.
        EngineLoop.Reset();
    }
}
