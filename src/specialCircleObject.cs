using UnityEngine;

/// <summary>
/// Follows the parent collider's centre 15 units behind it on z, with no rotation.
/// </summary>
public class specialCircleObject : MonoBehaviour {
	
	BoxCollider colliderBox;
	Vector3 colliderCenter;
	// Use this for initialization
	void Start () {
		colliderBox = transform.parent.GetComponent<BoxCollider>();

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void LateUpdate(){
		colliderCenter = colliderBox.bounds.center;
		transform.position=new Vector3(colliderCenter.x,colliderCenter.y,colliderCenter.z+15);
		transform.eulerAngles=Vector3.zero;
	}
}
