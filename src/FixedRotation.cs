using UnityEngine;

/// <summary>
/// Has no fields, and all three callbacks have empty bodies.
/// </summary>
public class FixedRotation : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LateUpdate()
	{
	}
}
