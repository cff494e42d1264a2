/*
 * Drives the quick PvP sign-up panel. SetPVPFastInfo enables one tier button per sign-up entry,
 * using ids that start at 1, then selects tier 1. UpdatePVPInfo stores the chosen tier in pvpIndex
 * and nowInfo, fills the fee, player count and rewards, and enlarges the selected button. PVPStart
 * signs up for the stored tier and shows the waiting overlay, and UpdatePvpSignUpUserCount later
 * fills that overlay's count from nowInfo, so a tier must be selected first.
 */
using UnityEngine;

public class UIPVPFast : MonoBehaviour {

    public UISprite nameIcon;
    public UILabel playerLabel;
    public UILabel costLabel;
    public UILabel[] timeLabels;
    public UIItem[] rewards;
    public UIButton[] buttons;
    public UIButton buttonJoin;
    public GameObject waitJoinHolder;
    public UILabel playerCountLabel;
    public GameObject ruleHolder;

    private PvpSignUpInfo nowInfo;
    private int pvpIndex;

    void Start()
    {
        
    }

    public void SetPVPFastInfo()
    {
        for (int i = 0; i < buttons.Length;i++ )
        {
            // Button slot i maps to sign-up entry id i+1.
            PvpSignUpInfo info = GameCenter.GD.GetPvpSignUpInfo(i+1);
            buttons[i].isEnabled = info.isActive;
            buttons[i].GetComponentInChildren<UILabel>().text = "条件：解锁" + info.requireGunValue.ToString() + "倍炮台";

        }
        UpdatePVPInfo1();
    }

    void Update()
    {
             
    }

    public void UpdatePVPInfo(int index)
    {
        pvpIndex = index;

        PvpSignUpInfo info = GameCenter.GD.GetPvpSignUpInfo(index);
        nowInfo = info;
        nameIcon.spriteName = info.name;
        playerLabel.text = info.requirePlayer.ToString();
        costLabel.text = info.signUpFee.count.ToString();
        // Reward slots beyond the tier's reward list are hidden; with three slots and two rewards,
        // the third slot is hidden.
        for (int i = 0; i < rewards.Length; i++)
        {
            if (i < info.rewardList.Length)
            {
                rewards[i].gameObject.SetActive(true);
                rewards[i].icon.spriteName = GameCenter.GD.GetItemIcon(info.rewardList[i].id);
                rewards[i].countLabel.text = info.rewardList[i].count.ToString();
            }
            else
            {
                rewards[i].gameObject.SetActive(false);
            }
        }


        for (int i = 0; i < buttons.Length; i++)
        {
            // index is 1-based and buttons is 0-based, so tier 2 matches buttons[1].
            if (i == index - 1)
            {
                buttons[i].transform.localScale = Vector3.one;
                // Join is allowed only when the user's highest gun value meets the requirement and
                // SetPVPFastInfo enabled this tier's button.
                buttonJoin.isEnabled = (GameCenter.NowUser.maxGunValue >= info.requireGunValue) && buttons[i].isEnabled ? true : false; 
            }
            else
            {
                // Unselected tiers shrink to 90% so the chosen one stands out.
                buttons[i].transform.localScale = Vector3.one * 0.9f;
            }
        }
        
    }


    public void PVPStart()
    {
        // The waiting overlay opens only when GotoPvpScene reports success.
        if (GameCenter.GotoPvpScene(pvpIndex))
        {
            WaitJoinPVP();
        }
    }

    public void SetPVPOpenTime(string[] _times)
    {
        
        // The loop runs over timeLabels, so _times needs at least as many entries as there are
        // labels.
        for (int i = 0; i < timeLabels.Length; i++)
        {
            timeLabels[i].text = _times[i];
        }
    }

    public void WaitJoinPVP()
    {
        playerCountLabel.text = "请稍等...";
        waitJoinHolder.SetActive(true);
    }

    public void CloseWaitJoinPVP()
    {
        waitJoinHolder.SetActive(false);
    }

    public void CancelJoinPVP()
    {
        CloseWaitJoinPVP();
        GameCenter.onUserCancelSignUpPvp();
    }

    public void UpdatePvpSignUpUserCount(int count)
    {
        playerCountLabel.text = "加入人数： " + count.ToString() + "/" + nowInfo.requirePlayer.ToString();
    }

    /// <summary>
    /// Fixed-argument wrappers, one for each tier from 1 to 4, so each can be hooked to a button
    /// without passing an index.
    /// </summary>
    public void UpdatePVPInfo1()
    {
        UpdatePVPInfo(1);
    }

    public void UpdatePVPInfo2()
    {
        UpdatePVPInfo(2);
    }

    public void UpdatePVPInfo3()
    {
        UpdatePVPInfo(3);
    }

    public void UpdatePVPInfo4()
    {
        UpdatePVPInfo(4);
    }

    public void ShowRule()
    {
        ruleHolder.SetActive(true);
    }

    public void CloseRule()
    {
        ruleHolder.SetActive(false);
    }


}
