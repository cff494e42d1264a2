/*
 * Returns a particle effect to its pool once it has finished. waitPlayEnd starts every attached
 * Delay, waits waitTime seconds, then checks once per frame until target stops playing before
 * putting the transform back in the pool.
 */
using UnityEngine;
using System.Collections;

public class UIParticle : MonoBehaviour {

    public ParticleSystem target;
    public float delayTime;
    public float waitTime;
    public Delay[] delays;

    void Start () {
	
	}
	

    void Update()
    {
        
    }


    void OnDespawned ()
    {
        
    }

    public void waitPlayEnd()
    {
        foreach (Delay d in delays)
        {
            d.EffectStart();
        }
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(waitTime);

        // Checking again after the fixed wait covers systems that play longer than waitTime.
        while (target.isPlaying)
        {            
            yield return null;
        }

        GameCenter.PutIntoPool(SystemPoolType.ParticlePool,transform);
    }
}
