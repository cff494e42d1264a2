/*
 * Animates the player's level bar. OnInit sets the starting level and exp, OnProgress sets a new
 * target exp and a per-frame step, and OnLevelUp queues level-ups in msgInfoList. Update takes one
 * queued level-up at a time, fills the bar, rolls over to the next level and stops at the target
 * level; when idle, it moves toward tagLevelExp by rate. At max level the sprites change and
 * bounsMaxExp becomes the bar's full value.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelControl : MonoBehaviour
{

    public UIProgressBar LevelProgress;
    public UILabel LevelNumLabel;
    public UISprite getExp;
    public UISprite lvBg;
    public UISprite lvFg;
    public UISprite lvL;
    private List<LevelUpgradeInfo> msgInfoList;
    private List<LevelUpgradeInfo> levelUpgradeValueInfoList;
    private LevelMaxDefineInfo _maxDefine;

    private int curLevelNum;
    private int tagLevelNum;
    private long curLevelExp;
    private long tagLevelExp;
    private long rate;

    /// <summary>
    /// Exp that fills the bar at curLevelNum.
    /// </summary>
    private long levelExp = 500;
    private bool isOnLevelUpWorking = false;
    public int lenth;
    public int progressSpeed = 50;
    public int defFrame = 25;

    public void OnProgress(long exp)
    {
        // The flash plays only when a getExp sprite is assigned.
        if (getExp != null)
        {
            doUpGradeAnimation();
        }
        tagLevelExp = exp;
        // Step per frame is the gap divided by defFrame, so any gain fills in about defFrame
        // frames. With defFrame 25, a gap of 1000 gives 40; a gap below 25 moves by 1.
        rate = ((tagLevelExp - curLevelExp) / defFrame);
        if (rate < 1)
        {
            rate = 1;
        }
    }

    public void OnInit(List<LevelUpgradeInfo> list, int level, long exp, LevelMaxDefineInfo maxDefine)
    {
        if (msgInfoList == null)
        {
            msgInfoList = new List<LevelUpgradeInfo>();
        }
        levelUpgradeValueInfoList = list;
        _maxDefine = maxDefine;
        curLevelExp = exp;
        tagLevelExp = exp;
        levelExp = GetLevelMaxExp(level);
        curLevelNum = level;
        tagLevelNum = level;
        // At max level the bar fills to bounsMaxExp instead of the table value.
        if (_maxDefine.maxLevel == level)
        {
            changeToMaxLvSp();
            levelExp = _maxDefine.bounsMaxExp;
        }
        SetLevelProgress(exp, levelExp, curLevelNum);
    }

    public void OnLevelUp(int level, long exp)
    {
        LevelUpgradeInfo info = new LevelUpgradeInfo();
        info.exp = exp;
        info.index = level;
        // At max level an exp of -1 is shown as 0 exp at maxLevel.
        if (level == _maxDefine.maxLevel)
        {
            changeToMaxLvSp();
            //满级的时候会为-1
            if (exp == -1)
            {
                info.exp = 0;
                info.index = _maxDefine.maxLevel;
            }
        }
        // Queued rather than applied, so Update animates each level-up in turn.
        msgInfoList.Add(info);
    }

    void Start()
    {
        msgInfoList = new List<LevelUpgradeInfo>();
    }

    void Update()
    {
        if (isOnLevelUpWorking)
        {
            if (curLevelExp < levelExp)
            {
                // The step is a fixed share of the level: 5000 / 50 gives 100 per frame, so a full
                // bar takes about 50 frames whatever its size.
                moveProgressBar(levelExp / progressSpeed);
            }
            else
            {
                // Rollover: exp resets to 0, the next level's maximum is loaded, and the animation
                // stops once the target level is reached.
                curLevelExp = 0;
                curLevelNum++;
                if (_maxDefine.maxLevel == curLevelNum)
                {
                    levelExp = _maxDefine.bounsMaxExp;
                }
                else
                {
                    levelExp = GetLevelMaxExp(curLevelNum);
                }
                if (curLevelNum == tagLevelNum)
                {
                    isOnLevelUpWorking = false;
                }
                SetLevelProgress(curLevelExp, levelExp, curLevelNum);
            }
        }
        else if (!isOnLevelUpWorking)
        {
            if (msgInfoList.Count > 0)
            {
                // Queued level-ups are handled in arrival order.
                tagLevelNum = msgInfoList[0].index;
                tagLevelExp = msgInfoList[0].exp;
                msgInfoList.RemoveAt(0);
                isOnLevelUpWorking = true;
            }
            else if (curLevelExp < tagLevelExp)
            {
                moveProgressBar(rate);
            }
        }
    }

    /// <summary>
    /// Fades the sprite in over 0.2 s; waitFinish fades it out and waitEndFinish hides it. The
    /// IsInvoking checks keep a second call from restarting a flash already running.
    /// </summary>
    private void doUpGradeAnimation()
    {
        if (!IsInvoking("waitFinish") && !IsInvoking("waitEndFinish"))
        {
            getExp.gameObject.SetActive(true);
            getExp.alpha = 0;
            TweenAlpha.Begin(getExp.gameObject, 0.2f, 1);
            Invoke("waitFinish", 0.2f);
        }
    }

    private void waitFinish()
    {
        if (!IsInvoking("waitEndFinish"))
        {
		 	TweenAlpha.Begin(getExp.gameObject, 0.2f, 0);
            Invoke("waitEndFinish", 0.2f);
        }
    }

    private void waitEndFinish()
    {
        getExp.gameObject.SetActive(false);
    }

    private void moveProgressBar(long _rate)
    {
        // Below the target level the step is not clamped; at the target level it stops exactly on
        // tagLevelExp: at 980 with a target of 1000 and a step of 40, the step becomes 20.
        if (curLevelNum < tagLevelNum)
        {
        }
        else if (tagLevelExp - curLevelExp < _rate)
        {
            _rate = tagLevelExp - curLevelExp;
        }
        curLevelExp += _rate;
        SetLevelProgress(curLevelExp, levelExp, curLevelNum);
    }

    /// <summary>
    /// The first entry is read before the scan, so an empty table throws.
    /// </summary>
    private long GetLevelMaxExp(int level)
    {
        //输入错误时，会设置最低经验值
        long exp = levelUpgradeValueInfoList[0].exp;
        for (int i = 0; i < levelUpgradeValueInfoList.Count; i++)
        {
            if (levelUpgradeValueInfoList[i].index == level)
            {
                exp = levelUpgradeValueInfoList[i].exp;
                break;
            }
        }
        return exp;
    }

    private void SetLevelProgress(long exp, long maxExp, int level)
    {
        LevelNumLabel.text = "" + level + "";
        // Float division gives the 0 to 1 fill: 250 of 500 is 0.5.
        LevelProgress.value = exp / (float)maxExp;
    }

    private void changeToMaxLvSp()
    {
        lvBg.spriteName = "expload_04";
        lvFg.spriteName = "expload_05";
        lvL.spriteName = "expload_06";
        getExp.spriteName = "expload_08";
    }
}
