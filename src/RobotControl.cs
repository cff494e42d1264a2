/*
 * Manages simulated robot players. OnRobotActive builds a random UserData, spawns a child
 * GameObject with a RobotDateControl, and stores it in robotDate under the user id.
 * OnRobotDeactive removes and destroys that object, then tells GameCenter. Other code requests an
 * action by setting RobotActionUserId and RobotAction, then raising IsAction; the next Update
 * consumes the request. The nested serializable classes hold tuning values editable in the
 * Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotControl : MonoBehaviour
{
    public enum RobotActionEnum
    {
        RemoveRobot,
        Idle,
        Shooting,
    }

    /// <summary>
    /// One-shot request flag that Update clears before acting. RobotActionUserId must already be a
    /// key in robotDate, or the indexer in Update throws KeyNotFoundException.
    /// </summary>
    public bool IsAction = false;
    public Dictionary<string, RobotDateControl> robotDate = new Dictionary<string, RobotDateControl>();

    /// <summary>
    /// Idle needs no case in Update, because the status is reset to Idle for every request.
    /// </summary>
    public RobotActionEnum RobotAction = RobotActionEnum.Idle;
    public string RobotActionUserId = string.Empty;

    public GunDate _GunDate = new GunDate();
    public BattaryDate _BattaryDate = new BattaryDate();
    public RechangeDate _RechangeDate = new RechangeDate();
    public RageDate _RageDate = new RageDate();
    public ShootDate _ShootDate = new ShootDate();
    public int QuiteTimes = 3;

    #region Robot Date Parameter

    [System.Serializable]
    public class GunDate
    {
        public float GunValueDuration = 25f;
        public int GunValuePorbability = 50;
        public int GunRandomPorbability = 50;
    }

    [System.Serializable]
    public class BattaryDate
    {
        public float BattaryDuration = 20f;
        public int BatteryPorbability = 30;
    }

    [System.Serializable]
    public class RechangeDate
    {
        public Vector2 RechangeDuration = new Vector2(20f, 30f);
        public int RechangeProbability = 25;
    }

    [System.Serializable]
    public class RageDate
    {
        public int RageMaxDuration = 30;
        public int RageProbability = 15;
    }

    [System.Serializable]
    public class ShootDate
    {
        public Vector2 IsStopShootDuration = new Vector2(30, 50);
        public int ShootProbability = 80;
        public Vector2 RestDuration = new Vector2(10, 15);
    }

    #endregion

    #region Mono

    void Start()
    {
        // Publishes this instance as GameCenter.ROBOT so other code can reach it.
        GameCenter.ROBOT = this;
    }

    void Update()
    {
        if(IsAction)
        {
            IsAction = false;
            // The status is reset first, so Shooting is only set when asked. For RemoveRobot the
            // reset is moot, because the object is then destroyed.
            robotDate[RobotActionUserId].RobotStatus = RobotDateControl.RobotStatusEnum.Idle;
            switch(RobotAction)
            {
                case RobotActionEnum.RemoveRobot:
                    {
                        OnRobotDeactive(RobotActionUserId);
                        break;
                    }
                case RobotActionEnum.Shooting:
                    {
                        robotDate[RobotActionUserId].RobotStatus = RobotDateControl.RobotStatusEnum.Shooting;
                        break;
                    }
            }
        }
    }

    #endregion

    #region Method

    public UserData OnRobotActive(string userId)
    {
        UserData user = new UserData();
        user.userId = userId;
        // Starting coins scale with the scene's gun range. With minGunValue 10 and maxGunValue
        // 100, Random.Range draws between 5000 and 100000.
        user.coin = Random.Range(GameCenter.NowSceneInfo.minGunValue * 500, GameCenter.NowSceneInfo.maxGunValue * 1000);
        user.diamond = Random.Range(20, 2000);
        user.maxGunValue = 9000;
        user.nowGunValue = GameCenter.NowSceneInfo.minGunValue;
        user.userAvatorId = 1;
        user.vipLevel = 1;
        user.userNickname = GameCenter.getRobotName();

        user.batteryIndex = 1;
        // The robot owns batteries 0 and 1 and equips battery 0.
        user.batteryArmory = new int[] { 0, 1 };
        user.SetBattery(0);

        user.rage = false;

        // The object is named after the user id and parented under this controller, so all robots
        // sit under one node.
        GameObject robotObject = new GameObject(userId);
        robotObject.transform.parent = this.transform;

        RobotDateControl robotDateControl = robotObject.AddComponent<RobotDateControl>();
        // Passes onRobotReportQuit as a callback, so the robot can ask to be removed through the
        // same path as OnRobotDeactive.
        robotDateControl.Init(user, onRobotReportQuit);

        // Dictionary.Add throws if this userId is already active; by then the GameObject has
        // already been created.
        robotDate.Add(userId, robotDateControl);

        return user;
    }

    void onRobotReportQuit(string userId)
    {
        OnRobotDeactive(userId);
    }

    public void OnRobotDeactive(string userId)
    {
        // An unknown id only logs a message, so a double removal does nothing further.
        if (robotDate.ContainsKey(userId))
        {
            RobotDateControl robotControl = robotDate[userId];
            robotDate.Remove(userId);

            // The entry is removed before the object is destroyed. DestroyImmediate destroys it at
            // once rather than at the end of the frame.
            GameObject.DestroyImmediate(robotControl.gameObject);

            GameCenter.onDeactiveRobot(userId);
        }
        else
            Debug.Log("userId error");
    }

    /// <summary>
    /// Sends new totals, not deltas: the robot's current balance plus the reward. userId must be in
    /// robotDate.
    /// </summary>
    public void OnRobotFishDead(string userId, int coin, int diamond)
    {
        GameCenter.UserOnDiamondChange(userId, robotDate[userId]._user.diamond + diamond);
        GameCenter.UserOnCoinChange(userId, robotDate[userId]._user.coin + coin);
    }

    #endregion
}
