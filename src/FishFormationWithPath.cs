/*
 * Spawns count copies of fishPrefab, each with a splineMove at speed and a FishFormationMove on
 * path, whose delay grows by delay per fish so they trail one another. Update counts elapsed time
 * and, each time it reaches the next delayAtTime entry, pauses every mover for waitTime seconds
 * before resuming them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Manager;

public class FishFormationWithPath : MonoBehaviour
{

	public GameObject fishPrefab;
	public float waitTime = 5f;

	bool hasDelayAtTime = true;
	public SWS.PathManager path;
	public int count;
	public float speed;
	public float delay;
	public float[] delayAtTime;
	int nowDelayAtTimeIndex;
	float nowDelayAtTimeCount = 0f;
	private List<SWS.splineMove> spList;
	// Use this for initialization
	void Start ()
	{
		spList = new List<SWS.splineMove> ();

		for(int i=0;i<count;i++)
		{
			GameObject fish = (GameObject)Instantiate(fishPrefab);
			fish.SetActive(true);
			SWS.splineMove sp = fish.AddComponent<SWS.splineMove>();
			if(sp == null)
			{
				sp = this.gameObject.AddComponent<SWS.splineMove>();
			}
			sp.speed = speed;
			FishFormationMove fm = fish.AddComponent<FishFormationMove>();
			fm.path = path;
			// With delay 0.5, the fourth fish (i = 3) starts 1.5 seconds after the first.
			fm.delayTime = i*delay;
			spList.Add(sp);

		}
	}
	void Update(){
		// While a pause runs, hasDelayAtTime is false, so the clock stops and later entries shift
		// by waitTime.
		if (hasDelayAtTime && nowDelayAtTimeIndex < delayAtTime.Length) {
			nowDelayAtTimeCount += Time.deltaTime;
			if(nowDelayAtTimeCount >= delayAtTime[nowDelayAtTimeIndex]){
				waitFormationStart();
				nowDelayAtTimeIndex++;
			}
		}
		
	}

	void waitFormationStart(){
		foreach (SWS.splineMove sp in spList) {
			sp.Pause(0);
		}
		hasDelayAtTime = false;
		StartCoroutine (resumeMove ());
	}
	IEnumerator resumeMove(){
		yield return new WaitForSeconds(waitTime);
		foreach(SWS.splineMove sp in spList)
		{
			sp.Resume();
		}
		hasDelayAtTime = true;
	}
}
