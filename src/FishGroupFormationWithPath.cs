/*
 * Builds a horizontal row of fish under this object and moves the whole row along one path as a
 * single unit. Start reads the right screen edge from the GameSetting asset, places a centre fish
 * plus mirrored pairs spaced valueList[0] apart, and adds one splineMove and one FishFormationMove
 * to this object. Update pauses that mover at each delayAtTime mark for waitTime seconds, then
 * resumes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Manager;

/// <summary>
/// Stored in groupType; nothing in this class branches on it.
/// </summary>
public enum FishGroupType : byte
{
	Level = 1,
	Y = 2
}

public class FishGroupFormationWithPath : MonoBehaviour
{

	public GameObject fishPrefab;
	public float waitTime = 5f;
	bool hasDelayAtTime = true;
	public SWS.PathManager path;
	public FishGroupType groupType;
	public float speed;
	public float delay;
	public int count;
	/// <summary>
	/// valueList[0] is the spacing between neighbouring fish and valueList[1] selects the rotation,
	/// so both entries must be present.
	/// </summary>
	public float[] valueList;
	public float[] delayAtTime;
	Transform groupHolder;
	int nowDelayAtTimeIndex;
	float nowDelayAtTimeCount = 0f;
	private List<SWS.splineMove> spList;
	GameSetting GS;
	// Use this for initialization
	void Start ()
	{
		groupHolder = transform;
		GS = Resources.Load ("Database/GameSetting") as GameSetting;
		spList = new List<SWS.splineMove> ();
		// The inspector count is overwritten with enough pairs to reach maxRight on each side:
		// maxRight 10 and spacing 3 give floor(3.33)+1 = 4 pairs, so 9 fish spanning -12 to 12.
		count = (int)Mathf.Floor (GS.screenEdge.maxRight/valueList[0])+1;

		GameObject fish = (GameObject)Instantiate (fishPrefab);
		fish.transform.parent = groupHolder;
		fish.SetActive (true); 
		fish.transform.localPosition = new Vector3 (0, 0, 0);
		// A valueList[1] of exactly 1 gives the (90,0,0) orientation; any other value gives
		// (-90,90,-90).
		fish.transform.localEulerAngles = valueList [1] == 1 ? new Vector3 (90, 0, 0) : new Vector3 (-90, 90, -90);

		for (int i=1; i<=count; i++) {
			GameObject leftFish = (GameObject)Instantiate (fishPrefab);
			leftFish.SetActive (true); 
			leftFish.transform.parent = groupHolder;
			leftFish.transform.localPosition = new Vector3 (-i*valueList [0], 0);
			leftFish.transform.localEulerAngles = valueList [1] == 1 ? new Vector3 (90, 0, 0) : new Vector3 (-90, 90, -90);
			GameObject rightFish = (GameObject)Instantiate (fishPrefab);
			rightFish.SetActive (true);
			rightFish.transform.parent = groupHolder;
			rightFish.transform.localPosition = new Vector3 (i*valueList [0], 0);
			rightFish.transform.localEulerAngles = valueList [1] == 1 ? new Vector3 (90, 0, 0) : new Vector3 (-90, 90, -90);
		}

		// Only the holder moves, so the child fish keep their offsets; spList holds just this one
		// mover.
		SWS.splineMove sp = groupHolder.gameObject.AddComponent<SWS.splineMove>();
		sp.speed = speed;
		FishFormationMove fm = groupHolder.gameObject.AddComponent<FishFormationMove>();
		fm.path = path;
		fm.delayTime = delay;
		spList.Add(sp);
	}

	void Update(){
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
