/*
 * A floating text line that rises from y 150 to y 350 and fades out over 3 seconds, then goes back
 * to the UI pool.
 */
using UnityEngine;

public class danmakuObject : MonoBehaviour {

	private UILabel label;

	// Use this for initialization
	void Start () {
		label = gameObject.GetComponent<UILabel>();
		transform.localScale = Vector3.one;
	}

	public void init(string content){
		// init can run right after the object leaves the pool, before Start, so the label is also
		// fetched here.
		if(label == null){
			label = gameObject.GetComponent<UILabel>();
		}
		// Alpha is reset because a reused object was last faded to 0.
		label.alpha = 1;
		label.text = content;
		label.MakePixelPerfect();
		transform.localPosition = new Vector3(-label.width/2,150,0);
		transform.localScale = Vector3.one;
		TweenPosition.Begin( gameObject, 3, new Vector3(-label.width/2, 350, 0) );
		TweenAlpha.Begin( gameObject, 3,0);
		Invoke("destroy",3);
	}

	private void destroy(){
		GameCenter.PutIntoPool(SystemPoolType.UIPool,transform);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
