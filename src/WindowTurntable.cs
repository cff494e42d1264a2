/*
 * Daily prize wheel. InitTurnTable stores the dial info and the spin callback, wires the holder
 * click, and shows either the prize layout or the lock depending on info.status. A click while
 * GameCenter.DailyDialStatus.status is 0 calls the callback once. The result arrives through
 * SetTurnTableResult, which maps the prize id to its slot, rotates dialBg with DOTween over 5 s,
 * and after 6 s shows that slot's prize.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class WindowTurntable : MonoBehaviour
{
     DailyDialInfo dialInfo;
    public UITurntableItem[] dialItems;
    public UILabel statusLabel;
    public UIItem rewardItem;
    public GameObject holder;
    public GameObject rewardHolder;
    public GameObject LabelHolder;
    public GameObject LockHolder;
    public GameObject closeBtnHolder;
    public UIButton closeBtn;
	public UIButton pointerSp; // 下转盘拨动开关按钮
    public UISprite dialBg; // 转盘背景
    public Ease esae; // Dotween曲线类型
 
     int turnTableResult;
    /// <summary>
    /// Filled by SetDialInfo in slot order; SetTurnTableResult looks a prize id up here to find its
    /// slot.
    /// </summary>
    public string[] prizeIdList = new string[10];
     bool canRoll = true;
    public GameObject tipGo;

	OnActionDelegate _roll;
    
    void Start ()
    {
        
    }

	public void InitTurnTable(DailyDialInfo info, OnActionDelegate roll)
    {
         dialInfo = info;
		_roll = roll;
        
        UIEventListener.Get(holder).onClick = HolderOnClick;
        statusLabel.text = info.errorText;
        // Status -10 returns before SetDialInfo, so the slots and prizeIdList keep their earlier
        // contents; every other status reaches SetDialInfo.
        if (info.status == 0)
        {
            LabelHolder.SetActive(true);
            LockHolder.SetActive(false);
            dialInfo.prizeList = info.prizeList;
            closeBtnHolder.SetActive(false);
        }
        else if (info.status == -1) //不足5次返回
        {
            LabelHolder.SetActive(false);
            LockHolder.SetActive(true);
            closeBtnHolder.SetActive(true);
        }
        else if (info.status == -10) //当日转盘已用完返回 按钮一直划转但是没用
        {
            return;
        }
        SetDialInfo();
    }

    #region 设置转盘结果，计算转盘奖励
    public void SetTurnTableResult(string res)
    {
        turnTableResult = Zalretec.Base.GetArrayIndex(prizeIdList,res);
        // Adds -1782 + 36 × slot degrees to the current local rotation; for example, slot 2 adds
        // -1710. RotateMode.LocalAxisAdd makes the angle relative, not absolute.
        dialBg.transform.DORotate(new Vector3(0, 0, -1782 + 36 * turnTableResult),5f,RotateMode.LocalAxisAdd).SetEase(esae);
        StartCoroutine(showReward());
    }
    IEnumerator showReward()
    {
        // The 6 s wait is longer than the 5 s rotation, so the prize appears after the wheel has
        // stopped.
        yield return new WaitForSeconds(6f);
        var dialItemInfo = dialInfo.prizeList[turnTableResult];
        IdWithCount reward;
        reward = default(IdWithCount);
        reward.id = dialItemInfo.itemId;
        reward.count = dialItemInfo.count;
        rewardItem.UpdateItem(reward);
        rewardHolder.SetActive(true);
    }
    #endregion

    private void SetDialInfo()
    {
        for(int i = 0; i < dialInfo.prizeList.Length; i++)
        {
            dialItems[i].UpdateItemInfo(dialInfo.prizeList[i]);
            prizeIdList[i] = dialInfo.prizeList[i].id ;
        }
    }

	void Update ()
    {
      
    }

    public void OpenTurnTable()
    {
        holder.SetActive(true);
    }
    public void CloseTurnTable()
    {
        holder.SetActive(false);
    }
    public void CloseRewardHolder()
    {
        rewardHolder.SetActive(false);
    }
	public void PointerSpOnClick(GameObject go)
    {
		// Reads the status from GameCenter.DailyDialStatus, not from the dialInfo passed to
		// InitTurnTable.
		switch (GameCenter.DailyDialStatus.status)
		{
			case 0:
				if (canRoll)
				{
					_roll();
					// canRoll is never set back to true here, so the wheel can be spun only once
					// per window instance.
					canRoll = false;
					pointerSp.isEnabled = false;
				}
				break;
			case -1:
				// Status -1 resets the tip to full size and replays a scale-in from 1/0.75, about
				// 1.33 times its size, over 0.3 s.
				tipGo.transform.localScale = Vector3.one;
				iTween.ScaleFrom(tipGo, iTween.Hash("scale", Vector3.one / 0.75f, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
				break;
			case -2:
				break;
		}


    }
	/// <summary>
	/// Same logic as PointerSpOnClick, wired to the holder in InitTurnTable. Both share canRoll, so
	/// only one of them can start a spin.
	/// </summary>
	public void HolderOnClick(GameObject go)
	{
		switch (GameCenter.DailyDialStatus.status)
		{
			case 0:
				if (canRoll)
				{
					_roll();
					canRoll = false;
					pointerSp.isEnabled = false;
				}
				break;
			case -1:
				tipGo.transform.localScale = Vector3.one;
				iTween.ScaleFrom(tipGo, iTween.Hash("scale", Vector3.one / 0.75f, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
				break;
			case -2:
				break;
		}


	}

}
