/*
 * Starts and ends a named fish formation. StartFormation looks up the FormationControlInfo by id,
 * builds an id pool for each fish type, activates each group control and gives it a factory
 * delegate that creates fish with ids from that pool. EndFormation cleans up the groups of the
 * formation stored by the last successful start. In test mode the factory instantiates prefabs
 * from Resources instead of going through GameCenter.FM, and Start does not register this instance
 * as GameCenter.FFM. The start002 and end002 flags let the inspector trigger a start or an end on
 * the next Update.
 */
using UnityEngine;
using System.Collections;
using Game.Manager;
using SWS;

public class FishFormaitionManager : MonoBehaviour{
	public bool onTestFormation;
	public string onTestFormationName;
	public int selfFishIdStart;
	public FormationControlInfo[] formationList;
	public Hashtable selfFishIdPool;

	public PathManager[] pathList;
	public bool selfReverse = false;

	public bool start002;
	public bool end002;
	FormationControlInfo nowFormation;
	void Start ()
	{
        if(!onTestFormation)
			GameCenter.FFM = this;
	}

	void Update(){
		// The flags are cleared after one use, so each tick starts or ends once; the start uses
		// onTestFormationName with ids beginning at 101.
		if (start002) {
			StartFormation(onTestFormationName,101);
			start002 = false;
		}
		if (end002) {
			EndFormation();
			end002 = false;
		}
	}

	/// <summary>
	/// Hands out sequential ids for a fish type and advances that type's counter; a type not in the
	/// pool gets "0" every time and the pool is left unchanged.
	/// </summary>
	string getFishId(string fishType){
		int id = 0;
		if (selfFishIdPool.ContainsKey(fishType)) {
			id = (int)selfFishIdPool[fishType];
			selfFishIdPool[fishType] = (int)selfFishIdPool[fishType]+1;
		}
		return id.ToString();
	}

	public void StartFormation(string formationId, int fishIdStart){
		FormationControlInfo nowControlInfo = getFormationInfo (formationId);

		// When formationList has no entry with this id, the lookup returns a freshly constructed
		// value, and the start only proceeds when its id is non-null.
		if (nowControlInfo.id != null) {
			selfFishIdStart = fishIdStart;
			selfFishIdPool = new Hashtable();
			// Each fish type gets a contiguous block of ids: with fishIdStart 101 and counts 3 and
			// 2, the first type's ids start at 101 and the second's at 104.
			for (int i =0;i<nowControlInfo.fishCount.Length;i++){
				selfFishIdPool.Add (nowControlInfo.fishCount[i].id,selfFishIdStart);
				selfFishIdStart += nowControlInfo.fishCount[i].count;
			}

			int isDiamond = nowControlInfo.isDiamondGroup?1:0;
			foreach(FishFormationGroupControl fc in nowControlInfo.controlList){
				fc.gameObject.SetActive(true);
				if(onTestFormation)
					fc.InitFishFormation(getFishTransformTest,isDiamond,selfReverse,onTestFormation);
				else
					fc.InitFishFormation(getFishTransform, isDiamond,selfReverse,onTestFormation);

			}
			nowFormation = nowControlInfo;
		}
	}

	public void EndFormation(){
		if (nowFormation.id == null)
			return;

		foreach(FishFormationGroupControl fc in nowFormation.controlList){
			fc.CleanUp();
		}
		nowFormation = default(FormationControlInfo);
	}


	FormationControlInfo getFormationInfo(string formationId){
		FormationControlInfo found;
		found = new FormationControlInfo ();
		// The loop never breaks, so if several entries share the id, the last one wins.
		foreach (FormationControlInfo fci in formationList) {
			if (fci.id == formationId) {
				found = fci;
			}
		}
		return found;
	}

	Transform getFishTransform(string fishType, int itemSign, out string fishId, FishOnRemoveDelegate onRemove = null){
		fishId = getFishId (fishType);
		return GameCenter.FM.CreateFish(fishId,fishType, itemSign, onRemove);
	}

	Transform getFishTransformTest(string fishType, int itemSign, out string fishId, FishOnRemoveDelegate onRemove = null){
		fishId = getFishId (fishType);
		GameObject fish = Instantiate<GameObject>( Resources.Load("Prefab/Fish/"+fishType) as GameObject);
		return fish.transform;
	}

	public void ReverseAllPath(){
		selfReverse = true;
		foreach(PathManager pm in pathList){
			// Negates only the local X Euler angle of each path; selfReverse is set first so
			// formations started afterwards pass it to their groups.
			pm.transform.localEulerAngles = new Vector3(-pm.transform.localEulerAngles.x,pm.transform.localEulerAngles.y,pm.transform.localEulerAngles.z);
		}
	}
}
