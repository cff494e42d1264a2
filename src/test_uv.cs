using UnityEngine;

/// <summary>
/// Scrolls the texture of the first material.
/// </summary>
public class test_uv : MonoBehaviour
{
	public float x1speed;
	public float y1speed;
	Vector2 offset;
	// Use this for initialization
	void Start ()
	{
		offset = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The offset grows without wrapping, by speed times the frame time on each Update.
		offset.x += Time.deltaTime * x1speed;
		offset.y += Time.deltaTime * y1speed;
		// Renderer.materials returns this renderer's own instances, so other objects that share
		// the material do not scroll.
		GetComponent<Renderer> ().materials [0].mainTextureOffset = offset;
	}
}
