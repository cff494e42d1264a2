/*
 * Gathers the spline paths placed under this object. Each direct child becomes a path group keyed
 * by its name, holding every PathManager beneath it, including inactive ones. GetPath combines a
 * group with the database PathInfo assignList to choose one path and its start delay.
 * GetPathLengthList measures every path in a group. Start registers the component as
 * GameCenter.PATH.
 */
using UnityEngine;
using SWS;
using Zalretec;
using System.Collections.Generic;



public class PathControl : MonoBehaviour {

	public PathRegisteInfo[] pathRegisteInfoes;

	private Dictionary<string, PathRegisteInfo> allPath;
	private GameDatabase GD;

	void Awake(){
		// Loaded in Awake so the database is ready before Start and GetPath use it.
		GD = Resources.Load("Database/GameDatabase") as GameDatabase;
	}

	// Use this for initialization
	void Start () {
		GameCenter.PATH = this;
		getAllPath();
	}

	private void getAllPath(){
		allPath = new Dictionary<string, PathRegisteInfo>();
		Transform[] childTransforms = UnityIssue.GetFirstChildren(this.transform, true);
		for(int i = 0 ; i < childTransforms.Length; i++){
			PathRegisteInfo pathInfo = new PathRegisteInfo();
			pathInfo.systemPathId = childTransforms[i].gameObject.name;
			pathInfo.pathList = childTransforms[i].GetComponentsInChildren<PathManager>(true);
			// Two children with the same name make Add throw.
			allPath.Add(pathInfo.systemPathId, pathInfo);
		}
		Debug.Log("[PATHCONTROL] Get Path Count : " + allPath.Count);
	}

	private bool hasPathRegistered(string id){
		return allPath.ContainsKey(id);
	}

	private PathRegisteInfo getRegInfo(string id){
		return allPath[id];
	}

	public PathManager GetPath(string id, out float delayTime, int pathIndex = 0){
		PathManager ret = null;
		delayTime = 0f;
		if(hasPathRegistered(id)){
			PathInfo info = GD.GetPathInfo(id);
			PathRegisteInfo regInfo = getRegInfo(id);
			// pathIndex selects an assignList entry, and that entry's index selects the
			// PathManager in the group. Example: if assignList[1] is {index 3, delay 2}, pathIndex
			// 1 returns the fourth path with delayTime 2. An index out of range returns null with
			// delay 0.
			if(pathIndex >= info.assignList.Length){
				Debug.LogWarning("[Path Control] Path ingroup index over range!  Path Id:" + id +" Path Index:" + pathIndex);
			}else{
				ret = regInfo.pathList[info.assignList[pathIndex].index];
				delayTime = info.assignList[pathIndex].delay;
			}
		}else{
			Debug.LogWarning("[Path Control] Path has wrong id!  Path Id:" + id);
		}

		return ret;
	}

	public float[] GetPathLengthList(string id){
		float[] lengthList = new float[0];
		if(hasPathRegistered(id)){
			PathRegisteInfo regInfo = getRegInfo(id);
			if(regInfo.pathList.Length > 0){
				lengthList = new float[regInfo.pathList.Length];
				int i = 0;
				foreach (var item in regInfo.pathList) {
					// Each length comes from the path's own points, in the group's order; an
					// unknown id or an empty group gives an empty array.
					lengthList[i] = WaypointManager.GetPathLength(item.GetPathPoints(false));
					i++;
				}
			}
		}
		return lengthList;
	}

	public void ReverseAllPath(){
		foreach (var item in allPath) {

			PathRegisteInfo pathInfo = item.Value;
			foreach (var path in pathInfo.pathList) {
				// Negates the X rotation of every path, mirroring it; a second call brings each
				// path back to its first orientation.
				path.transform.localEulerAngles = new Vector3(-path.transform.localEulerAngles.x, path.transform.localEulerAngles.y, path.transform.localEulerAngles.z);
			}
		}
	}
}
