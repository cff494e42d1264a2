using UnityEngine;

public class RotateThis : MonoBehaviour {
	
	
	public float rotationSpeedY;
	public float rotationSpeedZ;
	public float rotationSpeedX = 90.0f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Speeds are in degrees per second. The default X speed of 90 gives a full turn every 4 s.
		transform.Rotate(new Vector3(rotationSpeedX,rotationSpeedY,rotationSpeedZ)*Time.deltaTime);
	}

}
