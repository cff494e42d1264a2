/*
 * Shows the online-reward panel: a countdown during cooldown, the coin amount, and an enabled
 * claim button once a reward is ready. SetData sets the status and labels. A coroutine started in
 * Start refreshes the countdown once a second from the stored target time. GetRewards runs the
 * ready callback, drops back to Idle and shows an alert with the coin count.
 */
using System;
using System.Collections;
using UnityEngine;

public class OnlineRewards : MonoBehaviour
{
  public UILabel TimeLabel;
  public UILabel CoinLabel;
  public UIButton ButtonAward;
  private OnActionDelegate onReady;
  private OnlinePrizeStatus status;
  private DateTime targetETA;
  private int nowCoin;

  private void Start() => this.StartCoroutine(this.startTimer());

  private void Update()
  {
  }

  private IEnumerator startTimer()
  {
    while (true)
    {
      this.timesUpdate();
      yield return new WaitForSeconds(1f);
    }
  }

  private void timesUpdate()
  {
    // Only the Cooldown status shows a countdown; the other statuses keep the labels SetData
    // wrote.
    if (this.status != OnlinePrizeStatus.Cooldown)
      return;
    int hours = 0;
    int minutes = 0;
    int seconds = 0;
    DateTime now = DateTime.Now;
    TimeSpan timeSpan = this.targetETA.Subtract(now);
    // Once the target time has passed the label stays at 00:00:00 and the status is not changed
    // here; Hours leaves out whole days, so a wait of 25 hours shows 01.
    if (timeSpan.TotalMilliseconds > 0.0)
    {
      hours = timeSpan.Hours;
      minutes = timeSpan.Minutes;
      seconds = timeSpan.Seconds;
    }
    this.TimeLabel.text = hours.ToString("d2") + ":" + minutes.ToString("d2") + ":" + seconds.ToString("d2");
  }

  public void GetRewards()
  {
    // Claims only from Ready; after one claim the status is Idle, so more clicks do nothing until
    // SetData is called again.
    if (this.status != OnlinePrizeStatus.Ready)
      return;
    OnActionDelegate onReady = this.onReady;
    if (onReady != null)
      onReady();
    this.status = OnlinePrizeStatus.Idle;
    GameCenter.ALERT.CreatWarningBox("获得" + this.nowCoin.ToString() + "金币！", null, "提示", "确定");
  }

  public void SetData(
    OnlinePrizeStatus sta,
    DateTime time,
    int coin = 0,
    OnActionDelegate _ready = null)
  {
    // The button is disabled for every status and enabled again only in the Ready case.
    this.ButtonAward.isEnabled = false;
    this.nowCoin = coin;
    this.status = sta;
    switch (sta)
    {
      case OnlinePrizeStatus.Idle:
        this.CoinLabel.text = string.Empty;
        this.TimeLabel.text = string.Empty;
        break;
      case OnlinePrizeStatus.Cooldown:
        this.CoinLabel.text = coin.ToString();
        // TimeLabel is not set here; it keeps its old text until the next coroutine tick writes
        // the countdown.
        this.targetETA = time;
        break;
      case OnlinePrizeStatus.Ready:
        this.TimeLabel.text = "可领取";
        this.CoinLabel.text = coin.ToString();
        this.ButtonAward.isEnabled = true;
        // The callback is stored only for Ready, so other statuses leave the previous one in
        // place.
        this.onReady = _ready;
        break;
      case OnlinePrizeStatus.Finish:
        this.CoinLabel.text = "已领完";
        this.TimeLabel.text = string.Empty;
        break;
    }
  }
}
