/*
 * Drives the in-game HUD: Start registers the component as GameCenter.UIGAME, and other code then
 * pushes state into it through public methods for lottery progress, PvP ranking, fish-tide events,
 * online prizes and red packets. Update polls the waitFishTide and inFastPVP flags each frame to
 * redraw countdowns from GameCenter deadlines, and it mirrors the battery-upgrade notify flag. The
 * menu's state is never stored in a field; methods read it from menuHolder's local position, where
 * x is 75 or -75.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIGameScene : MonoBehaviour {
    public GameObject buttonCheck;
    public UIPlayTween buttonMenuArrow;
    public UIButton buttonOpen;
    
    public UILabel lotteryLabel;
    public UIProgressBar hitProgress;
    public UILabel hitProgressLabel;
    
    public UISprite fishTideTag;
    public UILabel fishTideTimeLabel;
    /// <summary>
    /// Set by InFishTide and cleared by OutFishTide; while true, Update rewrites the tide countdown
    /// every frame.
    /// </summary>
    private bool waitFishTide = false;

    public GameObject menuLottery;
    public GameObject notifyBatteryUpgrade;
    public GameObject menuHolder;
    public GameObject menu;
    public GameObject[] menus;
    public UIButton buttonSelectBattery;


    public GameObject    rank;
    public UIRankItem[]  ranks;
    public UILabel       pvpTimeLabel;
    /// <summary>
    /// True only in a PvP scene that is not the grand scene, as set by InitPvpScene; it turns on
    /// the per-frame PvP countdown.
    /// </summary>
    private bool         inFastPVP;

    public GameWindowControl gameWindowControl;
    public UIRedPacketControl redpacketControl;
    public OnlineRewards onlineReward;
    
    public BatteryControl[] batterys;
    public GameObject cardBackCollider;

	// Use this for initialization
	void Start () {
        SoundManager.getInstance().PlayGameBGM();
        GameCenter.UIGAME = this;

        // Uses the PVE triple-battery permission; InitPvpScene overrides this with the PvP setting
        // in PvP scenes.
        buttonSelectBattery.isEnabled = GameCenter.NowBranchSetting.systemSetting.allowPVETripleBattery;

        // A click on the backdrop behind an open user card closes every card through
        // HideAllUserCard.
        UIEventListener.Get(cardBackCollider).onClick = HideAllUserCard;

        UIEventListener.Get(buttonMenuArrow.gameObject).onClick = CheckMenuState;

        if (GameCenter.NowSceneInfo.type == SceneDetailType.PVENewbie) {
            // Negating both tween endpoints makes the menu slide the opposite way in the newbie
            // scene, and the holder and upgrade notice are then placed on the positive-x side to
            // match.
            menuHolder.GetComponent<TweenPosition>().from *= -1;
            menuHolder.GetComponent<TweenPosition>().to *= -1;
            notifyBatteryUpgrade.transform.localPosition = new Vector3(-75, 135, 0);
            menuHolder.transform.localPosition = new Vector3(75, 0, 0);
            // Submenus pop in one by one while HideMenu runs alongside and collapses the holder
            // two seconds later.
            StartCoroutine("showMenu");
            StartCoroutine(HideMenu());
        }

        // Seat index 0 shifts the lottery menu to x 30 and index 1 to x -30; any other index keeps
        // the scene position.
        if (GameCenter.ShipNowUserIndex == 0) {
            menuLottery.transform.localPosition = new Vector3(30, 0, 0);
        }
        else if (GameCenter.ShipNowUserIndex == 1) {
            menuLottery.transform.localPosition = new Vector3(-30, 0, 0);
        }
	}

    IEnumerator HideMenu() {
        yield return new WaitForSeconds(2);
        // Collapses only if the holder is still at x 75, i.e. nothing moved it during the wait;
        // Play(false) runs the arrow tween in reverse.
        if (menuHolder.transform.localPosition == new Vector3(75, 0, 0)) {
            buttonMenuArrow.Play(false);
        }
    }

    public void CheckMenuState(GameObject go) {
        // Re-runs the submenu pop-in only when the holder sits at x -75.
        if (menuHolder.transform.localPosition == new Vector3(-75, 0, 0)) {
            StartCoroutine("showMenu");
        }
    }

    #region Menu
    public void CloseMenu() {
        // Resetting each submenu's scale to one means the next showMenu, whose ScaleFrom animates
        // from a tenth back to the current scale, ends at full size.
        if (menuHolder.transform.localPosition == new Vector3(-75, 0, 0)) {
            for (int i = 0; i < menus.Length; i++) {
                menus[i].transform.localScale = Vector3.one;
                menus[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows submenus 0.1 s apart, each growing from a tenth of its size with an overshoot ease;
    /// with four menus the last one appears 0.4 s after the start.
    /// </summary>
    IEnumerator showMenu() {
        int i = 0;
        while (i < menus.Length) {
            yield return new WaitForSeconds(0.1f);
            menus[i].gameObject.SetActive(true);
            iTween.ScaleFrom(menus[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            i++;
        }
    }
    #endregion
	// Update is called once per frame
	void Update () {
        if (waitFishTide) {
            // Minutes, seconds and milliseconds are folded into one seconds figure: 1 min 20.6 s
            // gives 80.6, which "f0" prints as 81.
            TimeSpan ts = GameCenter.FormationETA.Subtract(DateTime.Now);
            fishTideTimeLabel.text = (ts.Minutes * 60 + ts.Seconds + ts.Milliseconds / 1000f).ToString("f0") + "秒后结束";
        }

        if (inFastPVP) {
            TimeSpan ts = GameCenter.PvpSceneETA.Subtract(DateTime.Now);
            // Printed as two-digit minutes and seconds, so 3 min 5 s shows as 03:05.
            pvpTimeLabel.text = ts.Minutes.ToString("d2") + ":" + ts.Seconds.ToString("d2");
        }

        checkNotifySign();
	}

    void checkNotifySign() {
        // SetActive is called only when the flag and the object's state differ.
        if (notifyBatteryUpgrade.activeSelf != GameCenter.NowUserNotifySign.notifyBatteryUpgrade) {
            notifyBatteryUpgrade.SetActive(GameCenter.NowUserNotifySign.notifyBatteryUpgrade);
        }
    }

    public void InitPvpScene() {
        // The grand scene keeps the side menu and hides the rank panel and countdown; other PvP
        // scenes do the reverse. Both hide the lottery menu and take their own triple-battery
        // permission.
        inFastPVP = GameCenter.IsPvpGrandGameScene() ? false : true;
        menu.SetActive(GameCenter.IsPvpGrandGameScene() ? true : false);
        menuLottery.SetActive(false);
        rank.SetActive(GameCenter.IsPvpGrandGameScene() ? false : true);
        buttonSelectBattery.isEnabled = inFastPVP ? GameCenter.NowBranchSetting.systemSetting.allowPVPTripleBattery : GameCenter.NowBranchSetting.systemSetting.allowPVPGrandTripleBattery;
    }

    /// <summary>
    /// Fills each rank slot from topFive, so topFive must be at least as long as ranks. A zero
    /// count skips its slot, which keeps its previous text.
    /// </summary>
    public void UpdatePvpTopFive(int[] topFive, int selfIndex) {
        for (int i = 0; i < ranks.Length; i++) {
            if (topFive[i] == 0) {
                continue; 
            }
            ranks[i].countLabel.text = topFive[i].ToString();
            // When the player is outside the top four, slot 4 shows the player instead, with their
            // own rank: selfIndex 7 shows "8" with a yellow count. Otherwise the player's own slot
            // is highlighted and every slot is numbered i + 1.
            if (selfIndex >= 4) {
                if (i == 4) {
                    ranks[i].icon.spriteName = "PVPtopuser";
                    ranks[i].indexLabel.text = (selfIndex + 1).ToString();
                    ranks[i].countLabel.color = Color.yellow;
                }
                else {
                    ranks[i].icon.spriteName = "PVPtopother";
                    ranks[i].indexLabel.text = (i + 1).ToString();
                    ranks[i].countLabel.color = Color.white;
                }
            }
            else {
                if (i == selfIndex) {
                    ranks[i].icon.spriteName = "PVPtopuser";
                    ranks[i].countLabel.color = Color.yellow;
                }
                else {
                    ranks[i].icon.spriteName = "PVPtopother";
                    ranks[i].countLabel.color = Color.white;
                }
                ranks[i].indexLabel.text = (i + 1).ToString();
            }

        }
    }

    public void InFishTide() {
        waitFishTide = true;
        // The "fishtide-02" sprite marks a tide in progress and is shown with the countdown;
        // MakePixelPerfect resizes the widget to the new sprite.
        fishTideTag.spriteName = "fishtide-02";
        fishTideTag.MakePixelPerfect();
        fishTideTag.gameObject.SetActive(true);
        fishTideTimeLabel.gameObject.SetActive(true);
    }

    public void OutFishTide() {
        waitFishTide = false;
        fishTideTag.gameObject.SetActive(false);
        fishTideTimeLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Warning phase: it plays a sound and shows the "fishtide-01" sprite with no countdown, and
    /// hideFishTideCome hides it after five seconds. It does not set waitFishTide.
    /// </summary>
    public void FishTideCome() {
        SoundManager.getInstance().PlayWarningSound();
        fishTideTag.spriteName = "fishtide-01";
        fishTideTag.MakePixelPerfect();
        fishTideTag.gameObject.SetActive(true);
        fishTideTimeLabel.gameObject.SetActive(false);
        StartCoroutine(hideFishTideCome());
    }

    IEnumerator hideFishTideCome() {
        yield return new WaitForSeconds(5);
        fishTideTag.gameObject.SetActive(false);
        fishTideTimeLabel.gameObject.SetActive(false);
    }

    public void checkUpgradeTip() {
        // Puts the upgrade notice at the origin when the holder's x is negative, and otherwise at
        // the same (-75, 135) spot Start uses in the newbie scene.
        notifyBatteryUpgrade.transform.localPosition = menuHolder.transform.localPosition.x < 0 ? Vector3.zero : new Vector3(-75, 135, 0);
    }
    #region 按钮回调函数
    public void GotoLobby() {
        GameCenter.GotoLobbyScene();
    }
    #endregion

    public void UpdateLotteryButton(bool canOpen, int value, int limit) {
        // Exactly one of the check button and the open button is shown.
        buttonCheck.SetActive(canOpen ? false : true);
        buttonOpen.gameObject.SetActive(canOpen ? true : false);
        // Progress is clamped to the limit: value 150 with limit 100 gives a full bar and the text
        // "100/100".
        float rate = value;
        float total = limit;
        if (value > limit) {
            rate = total;
        }
        hitProgress.value = rate / total;
        hitProgressLabel.text = rate.ToString("f0") + "/" + total.ToString("f0");

        // The lucky-draw window is refreshed only while it is open.
        if (gameWindowControl.windowLuckyDraw.gameObject.activeSelf) {
            gameWindowControl.windowLuckyDraw.ShowLuckDraw();
        }

        // Scanning from the end picks the last entry whose poolSize the user's LotteryFishHitPrize
        // has reached; if none is reached, the default text is shown.
        for (int i = GameCenter.GD.lotteryInfoes.Count - 1; i >= 0; i--) {
            if (GameCenter.NowUser.LotteryFishHitPrize >= GameCenter.GD.lotteryInfoes[i].poolSize) {
                lotteryLabel.text = GameCenter.GD.lotteryInfoes[i].name;
                return;
            }
        }
        lotteryLabel.text = "击杀奖金鱼";
    }

    public void LotteryResult(IdWithCount iwc) {
        gameWindowControl.openWindowResult(iwc);
    }

    public void SetOnlinePrize(OnlinePrizeStatus prizeStatus, DateTime time, int coin = 0) {
        // GameCenter.onUserGetOnlinePrize is passed as the callback for claiming.
        onlineReward.SetData(prizeStatus, time, coin, GameCenter.onUserGetOnlinePrize);
    }

    public void SetBriberyPrize(OnlinePrizeStatus status, int bullet, int target, DateTime date) {
        redpacketControl.SetBriberyPrize(status, bullet, target, date);
    }

    public void SetBriberyPrizeProgress(int progress, int target) {
        redpacketControl.SetBriberyPrizeProgress(progress, target);
    }

    #region Battery Card
    /// <summary>
    /// Closes every battery's user card, hides the backdrop collider and then calls
    /// GameCenter.FC.OnClick.
    /// </summary>
    public void HideAllUserCard(GameObject go) {
        foreach (BatteryControl item in batterys) {
            item.HideUserCard();
        }
        cardBackCollider.SetActive(false);
        GameCenter.FC.OnClick();
    }
    #endregion 
}
