// The Game scene (the fishing room). The game camera shows the fish world of the data (x -64..64,
// y -36..36, fish and paths at z = 0) from z = -50; the NGUI side sits far off at x = 10000 with its
// own camera, one world unit per screen pixel (1280 x 720). Seats 0 and 1 sit at the bottom (left,
// right), 2 and 3 at the top (right, left); a top seat's gun holder is turned half round, so its gun
// points down. The paths and the fish tide come from their prefabs; windows start hidden. The world
// message, settings and cannon windows are built as in the lobby.
using UnityEngine;
using static Start.Scenes;

namespace Start
{
    public static class GameScene
    {
        public static void Build()
        {
            new GameObject("System");
            var gameCamera = new GameObject("Main Camera");
            gameCamera.tag = "MainCamera";
            gameCamera.transform.position = new Vector3(0, 0, -50);
            gameCamera.AddComponent<Camera>().orthographicSize = 36;

            new GameObject("FishManager").AddComponent<FishManager>();
            Object.Instantiate(Resources.Load("Prefab/Game/PathControl") as GameObject);
            Object.Instantiate(Resources.Load("Prefab/Game/FishFormaitionManager") as GameObject);
            new GameObject("Background").AddComponent<BackgroundControl>();

            var ui = new GameObject("UI Root");
            ui.transform.position = new Vector3(10000, 0, 0);
            var uiCamera = Child(ui, "Camera");
            uiCamera.AddComponent<Camera>().orthographicSize = 360;
            uiCamera.AddComponent<UICamera>();
            var fire = Child(ui, "FireControl");
            fire.AddComponent<BoxCollider>().size = new Vector3(1280, 720, 1);
            fire.AddComponent<FireControl>();

            var batteries = new[]
            {
                Battery(ui, 0, new Vector3(-320, -300, 0)),
                Battery(ui, 1, new Vector3(320, -300, 0)),
                Battery(ui, 2, new Vector3(320, 300, 0)),
                Battery(ui, 3, new Vector3(-320, 300, 0)),
            };

            var skills = Child(ui, "UISkillManager").AddComponent<UISkillManager>();
            skills.allTorpedo = Child(skills.gameObject, "allTorpedo");
            skills.skills = new[]
            {
                Skill(skills.gameObject, "SkillLock", SkillType.Lock),
                Skill(skills.gameObject, "SkillAuto", SkillType.Auto),
                Skill(skills.gameObject, "SkillTorpedo", SkillType.Mutiple),
                Skill(skills.gameObject, "SkillRage", SkillType.Rage),
                Skill(skills.allTorpedo, "Torpedo1", SkillType.Torpedo, "1"),
                Skill(skills.allTorpedo, "Torpedo2", SkillType.Torpedo, "2"),
                Skill(skills.allTorpedo, "Torpedo3", SkillType.Torpedo, "3"),
                Skill(skills.allTorpedo, "Torpedo4", SkillType.Torpedo, "4"),
                Skill(skills.allTorpedo, "Torpedo5", SkillType.Torpedo, "5"),
            };

            var windows = Child(ui, "GameWindowControl").AddComponent<GameWindowControl>();
            windows.holder = Child(windows.gameObject, "holder", false);
            windows.loading = Child(windows.gameObject, "loading", false);
            windows.windowShop = Child(windows.holder, "windowShop", false).AddComponent<WindowShop>();
            WorldMessage(windows);
            SettingWindow(windows);
            BatteryWindow(windows);
            windows.windowChat = Child(windows.holder, "windowChat", false).AddComponent<WindowChat>();
            windows.windowUpgrade = Child(windows.holder, "windowUpgrade", false).AddComponent<WindowUpgrade>();
            windows.windowUpgrade.items = new UIUpgradeItem[5];
            for (int i = 0; i < 5; i++)
            {
                windows.windowUpgrade.items[i] = Child(windows.windowUpgrade.gameObject, "item" + i).AddComponent<UIUpgradeItem>();
            }
            windows.windowDrawResult = Child(windows.holder, "windowDrawResult", false).AddComponent<WindowDrawResult>();
            windows.windowLuckyDraw = Child(windows.holder, "windowLuckyDraw", false).AddComponent<WindowLuckyDraw>();
            windows.windowLuckyDraw.windowDrawResult = windows.windowDrawResult;
            int tiers = GameCenter.GD.lotteryInfoes.Count;
            int prizes = GameCenter.GD.lotteryInfoes[0].prizeList.Length;
            windows.windowLuckyDraw.buttons = new UIToggle[tiers];
            for (int i = 0; i < tiers; i++)
            {
                // The tier number follows the first six characters of the name.
                windows.windowLuckyDraw.buttons[i] = Child(windows.windowLuckyDraw.gameObject, "button" + (i + 1)).AddComponent<UIToggle>();
            }
            windows.windowLuckyDraw.items = new UILuckyDrawItem[prizes];
            windows.windowDrawResult.items = new UILuckyDrawResultItem[prizes];
            for (int i = 0; i < prizes; i++)
            {
                windows.windowLuckyDraw.items[i] = Child(windows.windowLuckyDraw.gameObject, "prize" + i).AddComponent<UILuckyDrawItem>();
                windows.windowDrawResult.items[i] = Child(windows.windowDrawResult.gameObject, "card" + i).AddComponent<UILuckyDrawResultItem>();
            }

            var scene = Child(ui, "UIGameScene").AddComponent<UIGameScene>();
            scene.gameWindowControl = windows;
            scene.batterys = batteries;
            scene.menuHolder = Child(scene.gameObject, "menuHolder");
            scene.menuHolder.AddComponent<TweenPosition>();

            var effects = new GameObject("AnimationManager").AddComponent<AnimationManager>();
            effects.coinPrefab = Prefab("Prefab/Effect/Coin");
            effects.diamondPrefab = Prefab("Prefab/Effect/Diamond");
            effects.itemPrefab = Prefab("Prefab/Effect/Item");
            effects.scorePrefab = Prefab("Prefab/Effect/Score");
            effects.fishDeadParticle = Prefab("Prefab/Effect/FishDead");
            effects.award = Child(ui, "award").AddComponent<UIAward>();
        }

        /// <summary>One seat: registIndex, the gun holder with the muzzle and the gun below it, and the lock bar (hidden until a lock).</summary>
        static BatteryControl Battery(GameObject ui, int index, Vector3 position)
        {
            var seat = Child(ui, "Battery" + index);
            seat.transform.localPosition = position;
            var battery = seat.AddComponent<BatteryControl>();
            battery.registIndex = index;
            var gun = Child(seat, "gun");
            if (index > 1)
            {
                gun.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
            battery.muzzle = Child(gun, "muzzle");
            battery.gunAnimator = Child(battery.muzzle, "gunAnimator").AddComponent<Animator>();
            var lockBar = Child(seat, "lockBar", false);
            lockBar.AddComponent<UISprite>();
            battery.lockBarControl = lockBar.AddComponent<LockBarControl>();
            return battery;
        }

        /// <summary>A skill button: a collider to take clicks, and the cooldown fill for the timed skills.</summary>
        static UISkill Skill(GameObject parent, string name, SkillType type, params string[] parameters)
        {
            var button = Child(parent, name);
            button.AddComponent<BoxCollider>();
            var skill = button.AddComponent<UISkill>();
            skill.skilltype = type;
            skill.paramsList = parameters;
            skill.supportCooldown = type == SkillType.Lock || type == SkillType.Auto || type == SkillType.Rage;
            return skill;
        }

        static Transform Prefab(string path)
        {
            return (Resources.Load(path) as GameObject).transform;
        }
    }
}
