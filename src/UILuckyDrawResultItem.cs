/*
 * Flips a lucky-draw card using chained iTween rotations about Y. UpdateItem stores the finish
 * callback and shows the item face. It then turns the card to 90°, swaps in the question-mark
 * sprite while the card is edge-on, turns it back and sets canClick. SelectItem writes the new
 * item onto the hidden face and runs the reverse flip, then calls the stored callback, so
 * UpdateItem must run first. Each half-turn takes 0.1 s of delay plus 0.35 s.
 */
using UnityEngine;

public class UILuckyDrawResultItem : UILuckyDrawItem {

	public GameObject unKnowSp ;	//问号的那张
	/// <summary>
	/// False from the start of a cover flip until that flip ends.
	/// </summary>
	public bool canClick ;			//是否允许点击（控制开启效果类）		
	
	
	void Start () {
	
	}

	void Update () {
	
	}

	public void UpdateItem(IdWithCount iwc,OnResultOver onresultover){
		_OnResultOver = onresultover ;
		unKnowSp.SetActive(false);
		nameLabel.gameObject.SetActive(true);
		icon.gameObject.SetActive(true);
		countLabel.gameObject.SetActive(true);
		ItemInfo tempInfo = GameCenter.GD.GetItemInfo(iwc.id);
		nameLabel.text = tempInfo.name;
		icon.spriteName = tempInfo.icon ;
		icon.MakePixelPerfect();
		countLabel.text = iwc.count.ToString();
		ChangeToSelect();
	}
	
	//翻转倒未知状态
	public void ChangeToSelect(){
		canClick = false;
		// The "oncomplete" names are looked up by string on this object, so renaming these private
		// methods breaks the chain.
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",new Vector3(0,90,0),"time",0.35f,"delay",0.1f,"easetype",iTween.EaseType.linear,"oncomplete","onRotation"));
	}
	//翻转倒未知状态
	private void onRotation(){
		nameLabel.gameObject.SetActive(false);
		countLabel.gameObject.SetActive(false);
		icon.gameObject.SetActive(false);
		unKnowSp.SetActive(true);
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",new Vector3(0,0,0),"time",0.35f,"delay",0.1f,"easetype",iTween.EaseType.linear,"oncomplete","onRotationEnd"));
	}
	//翻转倒未知状态
	private void onRotationEnd(){
		canClick = true ;
	}
	
	//砸中金蛋行为
	public void SelectItem(IdWithCount iwc){
		ItemInfo tempInfo = GameCenter.GD.GetItemInfo(iwc.id);
		nameLabel.text = tempInfo.name;
		icon.spriteName = tempInfo.icon ;
		icon.MakePixelPerfect();
		countLabel.text = iwc.count.ToString();
		waitRotation();
	}
	
	//砸中达成转变
	private void waitRotation(){
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",new Vector3(0,90,0),"time",0.35f,"delay",0.1f,"easetype",iTween.EaseType.linear,"oncomplete","selectOnRotation"));
	}
	
	//砸中达成转变2
	private void selectOnRotation(){
		unKnowSp.SetActive(false);
		nameLabel.gameObject.SetActive(true);
		countLabel.gameObject.SetActive(true);
		icon.gameObject.SetActive(true);
		iTween.RotateTo(this.gameObject,iTween.Hash("rotation",new Vector3(0,0,0),"time",0.35f,"delay",0.1f,"easetype",iTween.EaseType.linear,"oncomplete","selectOnRotationEnd"));
	}
	
	//砸中达成转变3
	private event OnResultOver _OnResultOver ;
	
	private void selectOnRotationEnd(){
		_OnResultOver() ;
	}
}
