/*
 * Fills one row of a grand ranking list from the values passed in, setting its own widgets rather
 * than the base UIItem ones.
 */
using UnityEngine;

public class UIGrandRankItem : UIItem {
    public UISprite rankTagSp;
    public UISprite rewardIcon;
    public UILabel rewardCountLabel;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public GameObject nameHolder;
    public GameObject scoreHolder;

	// Use this for initialization
	void Start () {
	
	}
    public void UpdateItem(GameObject go, int index, int realIndex, IdWithCount iwc, string name, int score) {
        // The rank tag appears only for the first three rows (realIndex 0 to 2), and a score of
        // zero or less shows as "--".
        rankTagSp.gameObject.SetActive(realIndex < 3 ? true : false);
        rewardIcon.spriteName = GameCenter.GD.GetItemIcon(iwc.id);
        rewardCountLabel.text = "x" + iwc.count.ToString();
        nameLabel.text = name;
        scoreLabel.text = score > 0 ? score.ToString() : "--";
    }
}
