// The bot scene (start with --scene DroidCenter): the bot center with its droid prefab (DroidControl and
// DroidPostOffice), the login server on this machine, visitor logins with new ids into the newbie room at
// gun value 1, and the four firing intervals its form fills in (2, 1, 0.5 and 0.25 seconds).
using UnityEngine;

namespace Start
{
    public static class DroidScene
    {
        public const string Name = "DroidCenter";

        public static void Build()
        {
            var center = new GameObject("DroidCenter").AddComponent<DroidCenter>();
            center.droidPrefab = Resources.Load("Prefab/Droid/Droid") as GameObject;
            center.serverSetting = new DroidServer { loginServer = "http://127.0.0.1:18080/", loginPlatType = (int)LoginPlatType.Visitor };
            center.droidInitSetting = new DroidSetting { joinShipType = SceneDetailType.PVENewbie, useGunValue = 1 };
            center.droidCount = new[] { new Vector2(2, 0), new Vector2(1, 0), new Vector2(0.5f, 0), new Vector2(0.25f, 0) };
        }
    }
}
