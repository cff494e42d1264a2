/*
 * Renders one leaderboard row from a TopBoardInfo and a reward. Ranks 1 to 3 get a medal sprite
 * and higher ranks a number label, and both show the reward. A rank of -1 shows the no-rank marker
 * and hides the reward. Name, VIP tag and value are set in every case.
 */
using UnityEngine;

public class UIRankingItem : MonoBehaviour {

    public UISprite userIcon;

    public UISprite rankSp;
    public UILabel rankLabel;
    public GameObject noRank;

    public UISprite avatarIcon;
    public UILabel nameLabel;
    public UISprite vipTag;
    public UILabel valueLabel;

    public UISprite rewardIcon;
    public UILabel rewardValueLabel;

    public int nowIndex;
    private TopBoardInfo nowInfo;
    void Start()
    {
        
    }

    public void UpdateItem(GameObject go, int index, int realIndex, TopBoardInfo info,IdWithCount iwc)
    {
        nowIndex = realIndex;
        UpdateItem(info, iwc);
    }

    public void UpdateItem(TopBoardInfo info,IdWithCount iwc)
    {
        // avatarIndex is zero-based, so index 2 gives sprite "head-03".
        userIcon.spriteName = "head-0" + (info.avatarIndex + 1).ToString();

        if(info.index > 0)
        {
            noRank.gameObject.SetActive(false);
            // For example, index 2 picks sprite "PVPranking2", while index 7 shows the text "7".
            if(info.index <= 3)
            {
                rankSp.gameObject.SetActive(true);
                rankSp.spriteName = "PVPranking" + info.index.ToString();
                rankLabel.gameObject.SetActive(false);
            }
            else
            {
                rankSp.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = info.index.ToString();
            }
            rewardIcon.gameObject.SetActive(true);
            rewardIcon.spriteName = GameCenter.GD.GetItemIcon(iwc.id);
            rewardValueLabel.text = iwc.count.ToString();
        }
        else if(info.index == -1)
        {
            // Indexes of 0, or below -1, match neither branch and leave the rank and reward
            // widgets as this row last had them.
            noRank.gameObject.SetActive(true);
            rankSp.gameObject.SetActive(false);
            rankLabel.gameObject.SetActive(false);
            rewardIcon.gameObject.SetActive(false);
            rewardValueLabel.text = "无";
        }
        nameLabel.text = info.nickName;
        vipTag.spriteName = "VIP" + info.vipLevel;
        valueLabel.text = info.value.ToString();
    }


}
