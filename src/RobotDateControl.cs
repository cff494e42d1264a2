using UnityEngine;

/// <summary>
/// One robot player, a child of RobotControl. While Shooting it fires at the fish GameCenter picks
/// for it, at the battery fire rate, and pays each shot from its own coins (nothing goes to the
/// server). It shoots in bouts of RobotControl._ShootDate.IsStopShootDuration seconds; after a bout
/// it goes on with ShootProbability percent, or else rests for RestDuration seconds. At its
/// QuiteTimes-th rest, or when its coins no longer pay a shot, it reports that it quits.
/// </summary>
public class RobotDateControl : MonoBehaviour
{
    public enum RobotStatusEnum
    {
        Idle,
        Shooting,
    }

    public RobotStatusEnum RobotStatus = RobotStatusEnum.Shooting;
    public UserData _user;

    private OnRobotActionWithIdDelegate _onQuit;
    private float nextShootTime;
    private float boutEndTime;
    private float restEndTime;
    private int restTimes;
    private bool hasQuit;

    public void Init(UserData user, OnRobotActionWithIdDelegate onQuit)
    {
        _user = user;
        _onQuit = onQuit;
        RobotStatus = RobotStatusEnum.Shooting;
        startBout();
    }

    void Update()
    {
        if (_user == null || hasQuit)
        {
            return;
        }
        if (RobotStatus == RobotStatusEnum.Shooting)
        {
            if (Time.time >= boutEndTime)
            {
                if (Random.Range(0, 100) >= GameCenter.ROBOT._ShootDate.ShootProbability)
                {
                    rest();
                    return;
                }
                startBout();
            }
            if (Time.time >= nextShootTime)
            {
                nextShootTime = Time.time + 1f / GameCenter.GS.BatteryFireRate;
                shoot();
            }
        }
        else if (restEndTime > 0f && Time.time >= restEndTime)
        {
            // Only a rest of its own ends by itself; an Idle asked through RobotControl stays.
            restEndTime = 0f;
            RobotStatus = RobotStatusEnum.Shooting;
            startBout();
        }
    }

    private void startBout()
    {
        Vector2 duration = GameCenter.ROBOT._ShootDate.IsStopShootDuration;
        boutEndTime = Time.time + Random.Range(duration.x, duration.y);
    }

    private void rest()
    {
        restTimes++;
        if (restTimes >= GameCenter.ROBOT.QuiteTimes)
        {
            quit();
            return;
        }
        Vector2 duration = GameCenter.ROBOT._ShootDate.RestDuration;
        RobotStatus = RobotStatusEnum.Idle;
        restEndTime = Time.time + Random.Range(duration.x, duration.y);
    }

    /// <summary>
    /// A shot costs gun value × battery ratio × 2 in rage × scene ratio, and the coins must stay
    /// above it. Nothing is paid when there is no fish to aim at.
    /// </summary>
    private void shoot()
    {
        int cost = _user.nowGunValue * _user.batteryInfo.gunRatio * (_user.rage ? 2 : 1) * GameCenter.NowSceneInfo.gunRatio;
        if (_user.coin <= cost)
        {
            quit();
            return;
        }
        if (GameCenter.onRobotShoot(_user.userId, _user.nowGunValue))
        {
            GameCenter.UserOnCoinChange(_user.userId, _user.coin - cost);
        }
    }

    private void quit()
    {
        hasQuit = true;
        RobotStatus = RobotStatusEnum.Idle;
        _onQuit(_user.userId);
    }
}
