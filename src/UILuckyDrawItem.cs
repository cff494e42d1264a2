using UnityEngine;

public class UILuckyDrawItem : UIItem {
	public UILabel nameLabel ;		//名称
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// This is virtual, but the result item adds a two-argument overload instead of overriding it.
	/// </summary>
	public virtual void UpdateItem(IdWithCount iwc){
		ItemInfo tempInfo = GameCenter.GD.GetItemInfo(iwc.id);
		nameLabel.text = tempInfo.name;
		icon.spriteName = tempInfo.icon ;
		icon.MakePixelPerfect();
		countLabel.text = iwc.count.ToString();
	}
}
