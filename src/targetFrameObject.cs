using UnityEngine;

/// <summary>
/// Follows the parent collider's centre, flattened to z 0 and kept unrotated.
/// </summary>
public class targetFrameObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LateUpdate(){
		Vector3 colliderCenter = transform.parent.GetComponent<BoxCollider>().bounds.center;
		// Looks up the collider every frame, so a parent without one throws here.
		transform.position=new Vector3(colliderCenter.x,colliderCenter.y,0);
		transform.eulerAngles=Vector3.zero;
	}
}
