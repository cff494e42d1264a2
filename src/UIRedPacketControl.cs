/*
 * Shows the online red-packet reward with a countdown, a progress bar and a claim button. Start
 * makes the backdrop hide the tip and starts a loop that redraws the countdown to targetETA once
 * per second whenever status is not Idle. SetBriberyPrize records the server status, takes the
 * target time only on its first call, and sets visibility, status text and progress for each
 * status. A click claims the reward once a Ready status has arrived and otherwise opens the tip.
 */
using UnityEngine;
using System.Collections;
using System;
public class UIRedPacketControl : MonoBehaviour
{
    public UIProgressBar Progress;

    public UILabel TimeLabel;
    public UILabel StatusLabel;

    public UIButton redPacketBtn;

    public GameObject statusHolder;
    public GameObject holder;
    public GameObject tipHolder;
    public GameObject blackBgr;

        //红包是否可领取
    private bool canClaim;

    private OnlinePrizeStatus status;

    /// <summary>
    /// Countdown deadline, set by the first SetBriberyPrize call only; later times are ignored
    /// because hasTime stays true.
    /// </summary>
    private DateTime targetETA;

    private bool hasTime;

    void Start()
    {
        UIEventListener.Get(blackBgr).onClick = HideTip;
        statusHolder.SetActive(false);
        StartCoroutine(startTimer());
    }

    IEnumerator startTimer()
    {
        while (true)
        {
            // Draws at once and then every second for as long as the object lives.
            timesUpdate();
            yield return new WaitForSeconds(1f);
        }
    }

    void timesUpdate()
    {
        if (status != OnlinePrizeStatus.Idle)
        {
            int hours = 0;
            int min = 0;
            int sec = 0;
            DateTime nowtime = DateTime.Now;
            TimeSpan span = targetETA.Subtract(nowtime);
            // A deadline that has passed shows 00:00:00. With 1h 5m 9s left the label reads
            // "01:05:09". Only the hours component is used, so whole days are not shown.
            if (span.TotalMilliseconds > 0)
            {
                hours = span.Hours;
                min = span.Minutes;
                sec = span.Seconds;
            }
            TimeLabel.text = hours.ToString("d2") + ":" + min.ToString("d2") + ":" + sec.ToString("d2");
        }
    }

    /// <summary>
    /// 服务器通知显示红包
    /// </summary>
    public void SetBriberyPrize(OnlinePrizeStatus sta, int bullet, int target, DateTime time)
    {
        status = sta;
        // Only the first call shows holder; a later Idle status hides it.
        if (!hasTime)
        {
            holder.SetActive(true);
            targetETA = time; 
            hasTime = true;
        }

        switch(sta)
        {
            case OnlinePrizeStatus.Idle:
                StatusLabel.text = string.Empty;
                statusHolder.SetActive(false);
                holder.SetActive(false);
                break;
            case OnlinePrizeStatus.Ready://可领取
                statusHolder.SetActive(true);
                StatusLabel.text = "可领取";
                // Ready fills the bar; Finish empties it and disables the button.
                SetBriberyPrizeProgress(1, 1);
                // Only Ready sets canClaim, and no branch here clears it.
                canClaim = true;
                break;
            case OnlinePrizeStatus.Finish://已领取
                statusHolder.SetActive(true);
                StatusLabel.text = "已领取";
                SetBriberyPrizeProgress(0, 0);
                redPacketBtn.isEnabled = false;
                break;
            case OnlinePrizeStatus.Cooldown://倒计时
                statusHolder.SetActive(false);   
                SetBriberyPrizeProgress(bullet, target);
                break;
        }
    }

    public void SetBriberyPrizeProgress(int bullet, int target)
    {
        // A zero target gives 0 rather than dividing by zero; 30 of 120 bullets fills 0.25.
        Progress.value = target > 0 ? (float)bullet / (float)target : 0f;
    }

    #region public

    public void RedPacketBtnOnClick()
    {
        Debug.Log("REDPACKET IS REDEAY");
        if (canClaim)
        {
            GameCenter.onUserGetBriberyPrize();
        }
        else
        {
            ShowTip();
        }

    }

    public void ShowTip()
    {
        tipHolder.SetActive(true);
    }
    public void HideTip(GameObject go)
    {
        tipHolder.SetActive(false);
    }
    #endregion
}
