using UnityEngine;

/// <summary>
/// Needs a PathManager on the same GameObject; logs its waypoint count and path length once.
/// </summary>
public class GetPathLength : MonoBehaviour {
	SWS.PathManager pm;
	void Awake(){
		pm = this.gameObject.GetComponent<SWS.PathManager>();
	}
	// Use this for initialization
	void Start () {
		Debug.Log("pm.size" + pm.size);
		Vector3[] points = pm.GetPathPoints (false);
		Debug.Log("pm.Length"+SWS.WaypointManager.GetPathLength(points));
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
