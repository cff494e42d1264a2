/*
 * Builds a fish formation and moves it along one spline. InitFishFormation creates a holder object
 * for each group, fetches fish through a supplied callback, and lays them out under the holder as
 * a line, a circle or a column. Update then walks delayList, pausing and resuming the spline at
 * set times. A fish that reports removal is re-parented to the "FishPool" pool and dropped from
 * AllFishList. CleanUp removes the remaining fish (or destroys the holders in test mode), stops
 * the spline and deactivates the formation.
 */
using UnityEngine;
using SWS;
using System.Collections.Generic;
using System;
using PathologicalGames;


/// <summary>
/// Fish formation group control.
/// 鱼阵分小组，实现多组鱼阵方阵任意位置组合
/// </summary>

public class FishFormationGroupControl : MonoBehaviour {

	//鱼阵符
	public FishFormationGroup[] groupList;
	public PathManager path;
	public float speed;
	public float rotateSpeed;
	/// <summary>
	/// Each entry (x, y) pauses the formation at moving time x for y seconds. The entries are used
	/// in array order, so x must increase.
	/// </summary>
	public Vector2[] delayList;
	public FishFormationGroupDirection direction;

	/// <summary>
	/// Index of the next pause in delayList; -1 means every pause has been used.
	/// </summary>
	private int nowDelayAtTimeIndex;
	private float nowDelayAtTimeCount;
	private bool pathPaused = false;
	private splineMove spmove;
	private Dictionary<string, FishControl> AllFishList;
	private List<Transform> holderList;
	private bool isInit = false;
	public bool onTestFormation = true;

	//鱼阵是否具有暂时停顿效果
	private bool hasDelayAtTime = true;

	void Start () {
	}

	void Update () {
		if (isInit)
		{
			if (hasDelayAtTime && nowDelayAtTimeIndex >= 0)
			{
				nowDelayAtTimeCount += Time.deltaTime;
				// Example: with delayList {(3,2),(7,1)}, the spline pauses once the count passes 3
				// and resumes once it passes 5. The count then drops back by 2 to about 3, so the
				// second pause begins after about 4 more seconds of motion.
				if (nowDelayAtTimeCount > delayList [nowDelayAtTimeIndex].x)
				{
					if (pathPaused == true)
					{
						if (nowDelayAtTimeCount > delayList [nowDelayAtTimeIndex].x + delayList [nowDelayAtTimeIndex].y)
						{
							spmove.Resume ();
							pathPaused = false;
							nowDelayAtTimeCount -= delayList [nowDelayAtTimeIndex].y;
							if (nowDelayAtTimeIndex + 1 == delayList.Length)
							{
								nowDelayAtTimeIndex = -1;
							} else
							{
								nowDelayAtTimeIndex++;
							}
						}
					} else
					{
						pathPaused = true;
						spmove.Pause (0f);
					}
				}
			}
		}
	}


	/// <summary>
	/// Holders left from a previous run are destroyed first, so a reused formation starts empty.
	/// onRemove is handed to the fish getter so each fish can report its removal back here.
	/// </summary>
	public void InitFishFormation (FormationControlGetFish _getFishTransform, int itemSign, bool reverse, bool onTest) {

		onTestFormation = onTest;
		AllFishList = new Dictionary<string, FishControl> ();

		if (holderList != null && holderList.Count > 0)
		{
			foreach (Transform item in holderList) {
				if (item != null) {
					Destroy (item.gameObject);
				}
			}
		}

		holderList = new List<Transform> ();

		//加载spline运动
		spmove = gameObject.GetComponent<splineMove> ();
		if (spmove == null)
		{
			spmove = gameObject.AddComponent<splineMove> ();
		}

		spmove.pathContainer = this.path;
		spmove.speed = speed;
		
		foreach (var item in groupList)
		{
			GameObject holder = new GameObject ("GroupHolder");
			holder.transform.parent = transform;
			holderList.Add (holder.transform);
			for (int i = 0; i < item.fishCount; ++i)
			{
				string curFishId;
				switch (item.arrayType)
				{
				case FishFormationGroupArrayType.Single:
					curFishId = item.fishIdList [0];
					break;
				case FishFormationGroupArrayType.Alternate:
					// Alternate gives A,B,A,B. CenterAlternate uses A where i%4 is 0 or 3, giving
					// A,B,B,A,A,B,B,A. Ordered cycles through the whole list.
					curFishId = (i % 2 == 0 ? item.fishIdList [0] : item.fishIdList [1]);
					break;
				case FishFormationGroupArrayType.CenterAlternate:
					curFishId = (i % 4 == 0 || i % 4 == 3) ? item.fishIdList [0] : item.fishIdList [1];
					break;
				case FishFormationGroupArrayType.Ordered:
					curFishId = item.fishIdList [i % item.fishIdList.Length];
					break;
				default:
					curFishId = item.fishIdList [0];
					break;
				}

				string realFishId;

				Transform curFish =  _getFishTransform(curFishId,itemSign, out realFishId,onRemove);

				curFish.transform.parent = holder.transform;

				FishControl fc = curFish.GetComponent<FishControl>();
				// Dictionary.Add throws on a repeated key, so the getter must return a distinct
				// realFishId for each fish.
				AllFishList.Add(realFishId, fc);

				switch (direction)
				{
					case FishFormationGroupDirection.ToTop:
						curFish.transform.localEulerAngles = reverse ? new Vector3 (0, 0, 90) : new Vector3(0,0,-90);
						break;
					case FishFormationGroupDirection.ToBottom:
						curFish.transform.localEulerAngles = reverse ? new Vector3 (0, 0, -90) : new Vector3(0,0,90);
						break;
					case FishFormationGroupDirection.ToLeft:
						break;
					case FishFormationGroupDirection.ToRight:
						break;

				}

				// Removing the fish's own spline mover leaves it moving only with the formation
				// parent.
				if (curFish.GetComponent<splineMove> ())
				{
					Destroy(curFish.GetComponent<splineMove> ());
				}

				switch (item.rangeType)
				{
				case FishFormationGroupRangeType.SingleLine:

					// Spreads fish outward from the centre in turn: i=1 at +d, i=2 at -d, i=3 at
					// +2d, i=4 at -2d, where d is fishDistance.
					if (i == 0)
					{
						curFish.transform.localPosition = Vector3.zero;
					} else if (i % 2 == 0)
					{
						curFish.transform.localPosition = new Vector3 (0, -(i / 2) * item.fishDistance, 0);
					} else
					{
						curFish.transform.localPosition = new Vector3 (0, (i / 2 + 1) * item.fishDistance, 0);
					}

					break;
				case FishFormationGroupRangeType.Circle:
					// Spaces the fish evenly on a circle of radius fishDistance in the local Y-Z
					// plane; for example, 4 fish sit at 0°, 90°, 180° and 270°.
					float radian = Mathf.Deg2Rad * i * 360f / item.fishCount;
					curFish.transform.localPosition = new Vector3 (0, item.fishDistance * Mathf.Cos (radian), item.fishDistance * Mathf.Sin (radian));

					break;
				case FishFormationGroupRangeType.Cruise:
					// Lines the fish up in a column along local -Z, fishDistance apart.
					curFish.transform.localPosition = new Vector3 (0, 0, -i * item.fishDistance);
					break;
				}
			}
		}

		nowDelayAtTimeIndex = 0;


		hasDelayAtTime = delayList.Length > 0 ? true:false;

		spmove.StartMove();
		isInit = true;
	}

	public void ReachedEnd(){
		foreach (Transform holder in holderList) {
			Destroy(holder.gameObject);
		}
	}

	private void onRemove(string fishId){

		// Ids not in the list are ignored, so a repeated or unknown removal does nothing.
		if (AllFishList.ContainsKey (fishId))
		{
			FishControl fish = AllFishList [fishId];
			fish.transform.parent = PathologicalGames.PoolManager.Pools ["FishPool"].transform;
			AllFishList.Remove (fishId);
		}



	}

	public void CleanUp () {

		if(!onTestFormation){
			// The values are copied first because each OnRemove calls back into onRemove, which
			// removes from AllFishList while it would otherwise still be enumerated.
			List<FishControl> aliveList = new List<FishControl> ();

			foreach (var item in AllFishList)
			{
				FishControl fc = item.Value;
				aliveList.Add (fc);
			}

			foreach (var item in aliveList)
			{
				item.OnRemove ();
			}
		}else{
			foreach (Transform holder in holderList) {
				Destroy(holder.gameObject);
			}
		}
		isInit = false;
		spmove.Stop();
		// Resets position, rotation and the pause cursor so the next InitFishFormation starts from
		// the beginning.
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		nowDelayAtTimeIndex = 0;
		nowDelayAtTimeCount = 0;
		gameObject.SetActive (false);
	}
}
