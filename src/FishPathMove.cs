/*
 * Starts this object's splineMove along a path from PathControl once the delay returned with that
 * path has elapsed; Awake fetches the mover so Start can assign it.
 */
using UnityEngine;

public class FishPathMove : MonoBehaviour {
	public string pathId;
	public int pathIndex;
	public PathControl pc;

	private float delayTime;
	private SWS.splineMove sm;
	float time = 0f;
	private bool startMoving = false;
	private PathInfo info;

	void Awake(){
		sm = this.gameObject.GetComponent<SWS.splineMove> ();
	}
	void Start () {
		sm.pathContainer = pc.GetPath(pathId, out delayTime, pathIndex);
	}
	void Update(){
		if (!startMoving) {
			time += Time.deltaTime;
			if (time >= delayTime) {
				sm.StartMove();
				startMoving = true;
			}
		}
	}

}
