/*
 * Shows one shop entry that is paid for with an in-game item, and enables its button only while
 * the current user holds enough of that item. SetMartItemInfo fills the labels and then runs the
 * affordability check, which can run again whenever the user's counts change.
 */
using UnityEngine;

public class UIMartItem : MonoBehaviour {
    public MartItemInfo itemInfo;
    public UILabel titleLabel;
    public UILabel costLabel;
    public UILabel lessItemLabel;
    public UISprite icon;
    private UIButton button;
    void Awake()
    {
        // Cached in Awake so that button is set before CheckItemCanConfirm reads it.
        button = GetComponent<UIButton>();
    }

    void Start () {
	
	}
	

    public void SetMartItemInfo(MartItemInfo info)
    {
        itemInfo = info;


        icon.spriteName = info.image;
        icon.MakePixelPerfect();
        titleLabel.text = info.desc;
        costLabel.text = GameCenter.GD.GetItemInfo(info.cost.id).name + "x" + info.cost.count.ToString();
        CheckItemCanConfirm();

    }

    public void CheckItemCanConfirm()
    {
        // For example, a cost of 5 with 3 held disables the button, shows the shortage label and
        // darkens the icon.
        button.isEnabled = GameCenter.NowUser.GetItemCount(itemInfo.cost.id) >= itemInfo.cost.count ? true : false;
        lessItemLabel.gameObject.SetActive(!button.isEnabled);

        icon.color = button.isEnabled ? Color.white : Color.black;
    }
}
