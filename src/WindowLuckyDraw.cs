/*
 * Shows lottery tiers, each with a pool size, against the user's LotteryFishHitPrize, with a
 * progress bar, one prize row per item and a staggered pop-in animation. ShowLuckDraw picks the
 * highest tier already reached, the tier buttons switch tiers by their names, and OpenLottey hands
 * the current tier to the result window once its threshold is met.
 */
using UnityEngine;
using System.Collections;

public class WindowLuckyDraw : MonoBehaviour 
{
    public UILabel nameLabel;
    public UILabel hitPrizeLabel;
    public UIProgressBar progress;
    public UILabel progressLabel;
    public UIButton buttonDraw;

    public UILuckyDrawItem[] items;
    public UIToggle[] buttons;
    public WindowDrawResult windowDrawResult;
    private LotteryInfo nowInfo;

    /// <summary>
    /// 1-based tier currently shown; buttonOnClick compares against it so the same tier is not
    /// redrawn.
    /// </summary>
    private int nowIndex = 0;

	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            UIEventListener.Get(buttons[i].gameObject).onClick = buttonOnClick;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    public void ShowLuckDraw()
    {
        StopAllCoroutines();
        // Scans from the last tier down and stops at the first pool size the hit prize reaches.
        // Tiers are 1-based, so button i matches tier i+1. E.g. pools 100, 500 and 1000 with a hit
        // prize of 600 select button 1, tier 2. If no tier is reached, tier 1 is shown.
        for (int i = GameCenter.GD.lotteryInfoes.Count-1; i >= 0; i--)
        {
            if (GameCenter.NowUser.LotteryFishHitPrize >= GameCenter.GD.lotteryInfoes[i].poolSize)
            {
                UpdateLuckyDraw(i+1);
                buttons[i].value = true;
                nowIndex = i + 1;
                return;
            }
        }
        UpdateLuckyDraw(1);
        buttons[0].value = true;
        nowIndex = 1;
    }
    IEnumerator showRewardsEffect()
    {
        // Waits 0.1 s, then reveals the rows 0.03 s apart; each grows from a tenth of its size
        // over 0.3 s with an overshooting ease.
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < items.Length; i++)
        {
            yield return new WaitForSeconds(0.03f);
            items[i].gameObject.SetActive(true);
            iTween.ScaleFrom(items[i].gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
        }
    }
    public void UpdateLuckyDraw(int index)
    {
        windowDrawResult.SetLotteryIndex(index);
        LotteryInfo info = GameCenter.GD.GetLotteryInfoByIndex(index);
        nowInfo = info;
        float hitPrize = GameCenter.NowUser.LotteryFishHitPrize;
        float poolSize = info.poolSize;
        // The draw button is enabled only once the hit prize reaches the pool size. E.g. 600
        // against 1000 leaves it disabled, with the bar at 0.6 and the label "600/1000".
        if (GameCenter.NowUser.LotteryFishHitPrize >= info.poolSize)
        {
            buttonDraw.isEnabled = true;
        }
        else
        {
            buttonDraw.isEnabled = false;
        }
        nameLabel.text = info.name;
        hitPrizeLabel.text = hitPrize.ToString("f0");
        progressLabel.text = hitPrize.ToString("f0") + "/" + poolSize.ToString("f0");
        progress.value = hitPrize / poolSize;
        for (int i = 0; i < items.Length; i++)
        {
            // Expects prizeList to hold at least as many prizes as there are rows.
            items[i].UpdateItem(info.prizeList[i]);
            iTween.Stop(items[i].gameObject);
            items[i].transform.localScale = Vector3.one;
            // Rows are reset to full size and hidden so the coroutine can show them again; an
            // older run and its scale tweens are stopped so they do not overlap.
            items[i].gameObject.SetActive(false);
        }

        // The coroutine is started by name so that stopping it by name can cancel a run already in
        // progress before restarting.
        StopCoroutine("showRewardsEffect");
        StartCoroutine("showRewardsEffect");
    }
    void buttonOnClick(GameObject go)
    {
        // The tier number is read from the button's name after its first six characters; e.g. a
        // name like Button2 yields 2. Anything else in that part of the name makes int.Parse
        // throw.
        int index = int.Parse(go.name.Substring(6));
        if (nowIndex != index)
        {
            nowIndex = index;
            UpdateLuckyDraw(index);
        }
    }
    public void OpenLottey()
    {
        // Checks the threshold again for the current tier before handing it to the result window
        // and hiding this window.
        if(GameCenter.NowUser.LotteryFishHitPrize >= nowInfo.poolSize)
        {
            windowDrawResult.gameObject.SetActive(true);
            windowDrawResult.UpdateItem(nowInfo);
            gameObject.SetActive(false);
        }
    }
}
