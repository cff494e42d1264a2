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
            SceneManager.RegisterBuilder("Bank", BankScene.Build);
            SceneManager.RegisterBuilder("Game", GameScene.Build);
            SceneManager.RegisterBuilder(DroidScene.Name, DroidScene.Build);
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
            control.AddComponent<GameControlDebuger>();
            gameControl.GCLOADING.GC = gameControl;
            gameControl.GCLOGIN.GC = gameControl;
            gameControl.GCHTTP.GC = gameControl;
            gameControl.GCVIEWER.GC = gameControl;
            new GameObject("TimerControl").AddComponent<TimerControl>();
            new GameObject("IntentControl").AddComponent<IntentControl>();
            new GameObject("AlertBox").AddComponent<AlertBox>();
        }

        /// <summary>
        /// The login screen; its register, fast-register and SMS panels are closed until their buttons open
        /// them. The window holder, its windows and the loading overlay start hidden.
        /// </summary>
        static void BuildLogin()
        {
            var login = new GameObject("UILogin").AddComponent<UILogin>();
            login.regHolder = Child(login.gameObject, "regHolder", false);
            login.fastRegHolder = Child(login.gameObject, "fastRegHolder", false);
            login.smsLoginHolder = Child(login.gameObject, "smsLoginHolder", false);
            var windows = new GameObject("WindowControl").AddComponent<WindowControl>();
            windows.holder = Child(windows.gameObject, "holder", false);
            windows.loading = Child(windows.gameObject, "loading", false);
            windows.windowShop = Child(windows.holder, "windowShop", false).AddComponent<WindowShop>();
            windows.windowSetting = Child(windows.holder, "windowSetting", false).AddComponent<WindowSetting>();
        }

        /// <summary>A new child of parent, shown or hidden.</summary>
        internal static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            child.SetActive(active);
            return child;
        }

        /// <summary>A button on a new child of parent, calling onClick as its On Click does.</summary>
        internal static UIButton Button(GameObject parent, string name, System.Action onClick)
        {
            var button = Child(parent, name).AddComponent<UIButton>();
            button.onClick = onClick;
            return button;
        }
    }
}
