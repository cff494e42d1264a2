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

        /// <summary>The world message of a scene's window control; it spawns its barrage lines from Prefab/UI/Danmaku.</summary>
        internal static void WorldMessage(WindowControl windows)
        {
            windows.worldMessage = Child(windows.gameObject, "worldMessage").AddComponent<WorldMessage>();
            windows.worldMessage.danmakuPrefab = (Resources.Load("Prefab/UI/Danmaku") as GameObject).transform;
        }

        /// <summary>The cannon window: the cannon skins (Battery&lt;index&gt;) with their buy and select buttons (BatteryBuy&lt;index&gt;, BatterySelect&lt;index&gt;).</summary>
        internal static void BatteryWindow(WindowControl windows)
        {
            var battery = windows.windowBattery = Child(windows.holder, "windowBattery", false).AddComponent<WindowBattery>();
            battery.items = new UIBatteryItem[GameCenter.GD.batteryInfoes.Count];
            for (int i = 0; i < battery.items.Length; i++)
            {
                var item = battery.items[i] = Child(battery.gameObject, "Battery" + i).AddComponent<UIBatteryItem>();
                item.batteryIndex = GameCenter.GD.batteryInfoes[i].index;
                item.buttonBuy = Button(item.gameObject, "BatteryBuy" + item.batteryIndex, item.OnUserBuyBattery);
                item.buttonSelect = Button(item.gameObject, "BatterySelect" + item.batteryIndex, item.OnUserChangeBattery);
            }
        }

        /// <summary>
        /// The settings window: the three sound toggles call it, and each slides its switch's knob; the knob's
        /// tween runs from where WindowSetting.Start puts it (on: x = 60) to the other side.
        /// </summary>
        internal static void SettingWindow(WindowControl windows)
        {
            var setting = windows.windowSetting = Child(windows.holder, "windowSetting", false).AddComponent<WindowSetting>();
            setting.musicTog = Toggle(setting.gameObject, "musicTog", 0, setting.SwitchMusicChange);
            setting.soundEffTog = Toggle(setting.gameObject, "soundEffTog", 0, setting.SwitchSoundEffectChange);
            setting.soundBulletTog = Toggle(setting.gameObject, "soundBulletTog", 0, setting.SwitchSoundBulletChange);
            setting.musicSwitch = Knob(setting.gameObject, "musicSwitch", setting.musicTog);
            setting.soundEffectSwitch = Knob(setting.gameObject, "soundEffectSwitch", setting.soundEffTog);
            setting.soundBulletSwitch = Knob(setting.gameObject, "soundBulletSwitch", setting.soundBulletTog);
            setting.windowBook = Child(setting.gameObject, "windowBook", false);
        }

        /// <summary>A switch's knob, whose tween (still until its toggle changes) plays towards the side the toggle's new value names.</summary>
        static GameObject Knob(GameObject parent, string name, UIToggle toggle)
        {
            var knob = Child(parent, name);
            var slide = knob.AddComponent<TweenPosition>();
            slide.from = new Vector3(60, 0, 0);
            slide.to = new Vector3(-60, 0, 0);
            slide.enabled = false;
            toggle.onChange += () => slide.Play(toggle.value == (slide.to.x > 0));
            return knob;
        }

        /// <summary>A toggle on its own child (or on the parent when name is null), in a group (0: none), calling onChange.</summary>
        internal static UIToggle Toggle(GameObject parent, string name, int group, System.Action onChange)
        {
            var toggle = (name == null ? parent : Child(parent, name)).AddComponent<UIToggle>();
            toggle.group = group;
            toggle.onChange = onChange;
            return toggle;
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
