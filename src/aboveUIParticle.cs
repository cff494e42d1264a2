/*
 * Puts its own shared material and its children's shared materials into render queue 3500, and
 * returns the object to the particle pool after playback.
 */
using UnityEngine;
using System.Collections;

public class aboveUIParticle : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		if (gameObject.GetComponent<Renderer>()!=null)
		{
			gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3500;
		}
		// Only direct children are changed, and deeper descendants keep their queue.
		for (int i = 0; i < transform.childCount; i++)
		{	if(transform.GetChild(i).GetComponent<Renderer>()!=null)
			{
				transform.GetChild(i).GetComponent<Renderer>().sharedMaterial.renderQueue = 3500;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void waitPlayEnd(float time){
		StartCoroutine(wait(time));
	}
	IEnumerator wait(float time){
		yield return new WaitForSeconds(time);
		// After the fixed wait, checks every frame until the ParticleSystem stops playing.
		while(GetComponent<ParticleSystem>().isPlaying)
		{
			yield return null;
		}
		GameCenter.PutIntoPool(SystemPoolType.ParticlePool,transform);
	}
}
