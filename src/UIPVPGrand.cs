/*
 * Fills the grand PvP panel from a server query result and takes the gun requirement and top
 * reward from local sign-up entry 5. UpdatePVPGrandInfo sets the player's own score and rank, the
 * champion line, the fee and the day's ranking lists. Joining is allowed only when the event is
 * open and the user's gun value is high enough. The opening time and the rule overlay are set by
 * separate calls.
 */
using UnityEngine;

public class UIPVPGrand : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;
    public UILabel dateLabel;

    public UILabel topNameLabel;
    public UILabel topScoreLabel;
    public UIItem topRewardItem;

    public UILabel costLabel;
    public UILabel timeLabel;

    public UIButton buttonJoin;
    public UILabel buttonJoinLabel;

    public GameObject rankView;
    public GameObject noRankHolder;
    public GameObject ruleHolder;

    public PVPRankItemManager manager;
    public UIGrandRankItem[] items;

    void Start()
    {
        
    }

    public void UpdatePVPGrandInfo(PvpGrandQueryInfo grandInfo)
    {
        // Entry 5 supplies the gun requirement and the reward shown beside the weekly champion.
        PvpSignUpInfo rewardInfo = GameCenter.GD.GetPvpSignUpInfo(5);
        int requireGunvalue = rewardInfo.requireGunValue;
        nameLabel.text = GameCenter.NowUser.userNickname;
        scoreLabel.text    = grandInfo.selfScore.ToString();
        // A rank of zero or below is shown as the unranked text.
        rankLabel.text = grandInfo.selfIndex > 0 ? grandInfo.selfIndex.ToString() : "未排名";

        dateLabel.text = grandInfo.month + "月" + grandInfo.day + "日";
        topNameLabel.text = grandInfo.weekChampName != null  ? grandInfo.weekChampName : "--";
        topScoreLabel.text = grandInfo.weekChampScore > 0 ? grandInfo.weekChampScore.ToString() : "--";
        topRewardItem.UpdateItem(rewardInfo.rewardList[0]);
        // Adds an "x" before the count that UpdateItem just wrote, so this line must come after
        // that call.
        topRewardItem.countLabel.text = "x" + topRewardItem.countLabel.text;
        costLabel.text = grandInfo.signUpFee.ToString();

        manager.SetNameList(grandInfo.dayNameList);
        manager.SetScoreList(grandInfo.dayScoreList);

        // Joining needs an open event and a max gun value at least equal to the requirement. The
        // label checks only the gun value, so a closed event shows the sign-up text on a disabled
        // button.
        buttonJoin.isEnabled = (grandInfo.isOpen) && (!(GameCenter.NowUser.maxGunValue < requireGunvalue));
        buttonJoinLabel.text = GameCenter.NowUser.maxGunValue >= requireGunvalue ? "报名参赛" : "需解锁" + requireGunvalue.ToString() + "倍炮台";
        // An open event shows the rank view and a closed one shows the placeholder.
        rankView.SetActive(grandInfo.isOpen);
        noRankHolder.SetActive(!grandInfo.isOpen);
    }

    public void SetPVPOpenTime(string _time)
    {
        timeLabel.text = _time;
    }

    public void GotoPVPGrand()
    {
        GameCenter.GotoPvpGrand();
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
