/*
 * Drives pooled reward effects with iTween. Coins or diamonds pop up, bounce and fly along a
 * curved path to a destination. Score text grows and then fades, and props grow, shrink and move.
 * Each sequence is scheduled all at once through delays, and its completion callback returns the
 * object to the animation pool.
 */
using UnityEngine;

public class flyObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showCoinTween(Vector3 destPos,float popHeight,float flySpeed,int deskIndex,int type){
		// Pop time scales with height: a popHeight of 15 gives 0.5 s up and 0.5 s down.
		float popTime = popHeight/30;

		float distance = Vector3.Distance(destPos, transform.position);
		Vector3 vUp = Vector3.up;
		// The scale-in covers both pop legs, 2 × popTime.
		iTween.ScaleFrom(gameObject,iTween.Hash("scale",Vector3.one/10,"time",2*popTime,"easetype",iTween.EaseType.easeInOutSine));

		// transform.position is read when each tween is scheduled, so every leg is measured from
		// the start point and not from where earlier tweens leave the object.
		iTween.MoveTo(gameObject, iTween.Hash("position",transform.position+vUp*popHeight,"time",popTime,"easetype",iTween.EaseType.easeOutSine));
		iTween.MoveTo(gameObject, iTween.Hash("position",transform.position,"time",popTime,"delay",popTime,"easetype",iTween.EaseType.easeInSine));
		// A 2.5-unit hop, 0.15 s up and 0.15 s down, follows the pop, and the flight starts 0.05 s
		// after the hop ends.
		iTween.MoveTo(gameObject, iTween.Hash("position",transform.position+2.5f*vUp,"time",0.15f,"delay",2*popTime,"easetype",iTween.EaseType.easeOutSine));

		Vector3 midPoint = (transform.position+destPos)/2;
		if(type == 0)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position",transform.position,"time",0.15f,"delay",2*popTime+0.15f,"easetype",iTween.EaseType.easeInSine,"oncomplete","popTweenEnd"));

			// The control point moves 70% of the way from the midpoint toward the destination's x:
			// a start x of 0 and a destination x of 10 give 8.5.
			midPoint+=0.7f*Vector3.right*(destPos.x-midPoint.x);
		}
		else{
			iTween.MoveTo(gameObject, iTween.Hash("position",transform.position,"time",0.15f,"delay",2*popTime+0.15f,"easetype",iTween.EaseType.easeInSine));

			midPoint+=0.7f*Vector3.right*(destPos.x-midPoint.x);
		}

		float heightGap = Mathf.Abs(destPos.y-midPoint.y);
		// The point then moves vertically by 70% of its gap to the destination's y, downward when
		// deskIndex is above 1 and upward otherwise. A start y of 0, a destination y of -10 and a
		// deskIndex of 0 give -1.5.
		midPoint+=0.7f*Vector3.up*(deskIndex>1?-heightGap:heightGap);


		// Flight time is the distance from the start point divided by flySpeed.
		iTween.MoveTo(gameObject, iTween.Hash("position",destPos,"time",distance/flySpeed,"delay",2*popTime+0.35f,
		                                                                  "path",new Vector3[]{transform.position,midPoint,destPos,},
		                              										"easetype",iTween.EaseType.easeInSine,
		                              										"oncomplete",type==0?"coinTweenEnd":"diamondTweenEnd",
		                              										"oncompleteparams",deskIndex));

	}

	public void showScoreTween(Vector3 destPos){
		iTween.ScaleFrom(gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.7f,"easetype",iTween.EaseType.easeInOutSine));
		iTween.ValueTo (gameObject, iTween.Hash ("from", 1, "to", 0, "time", 0.7f,"delay",1.5f, "onupdate", "fadeUpdate",
		                                         "onupdatetarget", gameObject, "oncomplete", "fadeEnd"));
	}

	public void showPropTween(Vector3 destPos,string id){
		iTween.ScaleBy(gameObject,iTween.Hash("amount",Vector3.one*2,"time",0.5f,"easetype",iTween.EaseType.easeInOutSine));
		iTween.ScaleBy(gameObject,iTween.Hash("amount",Vector3.one/2,"time",0.5f,"delay",1f,"easetype",iTween.EaseType.easeInOutSine));
		
		iTween.MoveTo(gameObject, iTween.Hash("position",destPos,"time",0.5f,"delay",1,
		                                      "easetype",iTween.EaseType.easeInSine,
		                                      "oncomplete","propTweenEnd",
		                                      "oncompleteparams",id));
		
	}
	private void popTweenEnd(){
		transform.GetComponent<tk2dSpriteAnimator> ().Stop();
		transform.GetComponent<tk2dSprite>().SetSprite("coin4");
	}
	private void coinTweenEnd(int deskIndex){
		putIntoPool();
		transform.GetComponent<tk2dSprite>().SetSprite("coin1");
	}
	private void diamondTweenEnd(int deskIndex){
		putIntoPool();
	}
	private void propTweenEnd(string id){
		putIntoPool();
	}


	private void fadeEnd(){
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh> ();
		// Alpha is set back to 1 before pooling so that a reused text starts visible.
		GetComponent<tk2dTextMesh>().color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
		putIntoPool();
	}
	private void fadeUpdate(float value){
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh> ();
		GetComponent<tk2dTextMesh>().color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b, value);
		
	}
	
	private void putIntoPool(){
		GameCenter.PutIntoPool(SystemPoolType.AnimationPool,transform);
		
	}
}
