/*
 * In each LateUpdate, keeps this sign over the centre of its parent's BoxCollider, raised by
 * itemSignPos.y if that is positive or by 4 otherwise, offset -15 on z and with zero rotation.
 */
using UnityEngine;

public class propObject : MonoBehaviour {

	public Vector3 itemSignPos;
	public Vector3 itemSignScale;
	BoxCollider colliderBox;
	Vector3 colliderCenter;
	private Transform helpNode;
	// Use this for initialization
	void Start () {
		colliderBox = transform.parent.GetComponent<BoxCollider>();
		
		// Without an itemSignScale, the current scale grows by 10%.
		if (itemSignScale!=Vector3.zero) 
		{
			transform.localScale=itemSignScale;
		}
		else
			transform.localScale*=1.1f;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void LateUpdate(){
		colliderCenter = colliderBox.bounds.center;
		transform.position=new Vector3(colliderCenter.x,colliderCenter.y+(itemSignPos.y>0?itemSignPos.y:4),colliderCenter.z-15);
		transform.eulerAngles=Vector3.zero;
	}
}
