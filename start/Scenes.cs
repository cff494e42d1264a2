// The scenes the game loads by name. Scene files are not written: each builder creates the scene's root
// objects and components in code and sets only what the game needs to be specific; the engine stand-in
// fills the other inspector references with blank placeholders.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    public static class Scenes
    {
        public const string Boot = "Boot";

        public static void Register()
        {
            SceneManager.RegisterBuilder(Boot, BuildBoot);
            SceneManager.RegisterBuilder("Transfer", () => { });
            SceneManager.RegisterBuilder("Login", BuildLogin);
            SceneManager.RegisterBuilder("Lobby", LobbyScene.Build);
        }

        /// <summary>The first scene: the game control with its helpers, the timer, the native bridge's receiver and the alert box.</summary>
        static void BuildBoot()
        {
            var control = new GameObject("GameControl");
            var gameControl = control.AddComponent<GameControl>();
            gameControl.GCLOADING = control.AddComponent<GameControlOnLoading>();
            gameControl.GCLOGIN = control.AddComponent<GameControlOnLogin>();
            gameControl.GCHTTP = control.AddComponent<GameControlHttpHelper>();
            gameControl.GCVIEWER = control.AddComponent<GameControlDataViewer>();
            gameControl.GCLOADING.GC = gameControl;
            gameControl.GCLOGIN.GC = gameControl;
            gameControl.GCHTTP.GC = gameControl;
            gameControl.GCVIEWER.GC = gameControl;
            new GameObject("TimerControl").AddComponent<TimerControl>();
            new GameObject("IntentControl").AddComponent<IntentControl>();
            new GameObject("AlertBox").AddComponent<AlertBox>();
        }

        static void BuildLogin()
        {
            new GameObject("UILogin").AddComponent<UILogin>();
            new GameObject("WindowControl").AddComponent<WindowControl>();
        }
    }
}
