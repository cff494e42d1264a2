/*
 * Drives one pooled fish. OnInit resets its flags, stores the callbacks it uses to report removal
 * and off-screen state, and, if given a path, starts spline movement after a delay. OnInit must
 * run before the first Update, which calls the stored lock and screen callbacks every frame to
 * show the target frame while the fish is locked and on screen. A hit plays a hit animation that
 * returns to swimming when it ends. On death the fish stops moving, loses its collider, plays its
 * death animation and shrinks to nothing. OnRemove then fires the removal callbacks and restores
 * the original scale for reuse.
 */
using UnityEngine;
using SWS;
using System.Collections;

public delegate void FishOnRemoveDelegate(string id);
public delegate void FishOnOffScreen(string id);
public delegate bool FishOnCheckOffScreen(Vector3 pos);
public delegate bool FishOnCheckLocked(string id);
public delegate void FishOnLockDeleagate(string userId, string id);

public class FishControl : MonoBehaviour {

	public Animator animator;
	public AudioClip fishDeadSound;

	/// <summary>
	/// Set in OnInit from the fish size: only Middle or Large fish can become lock targets in
	/// FireControl.
	/// </summary>
	public bool canLock = false;
	public bool canCollider = true;
	private bool isLock = false;
	public int lockWeight;

	public string id;
	//鱼种，在种鱼中可能有各种类型
	public string fishType;
	public FishInfo fishInfo;

	private splineMove sm;
	/// <summary>
	/// True only when OnInit received a path; OnDead stops the spline only in that case.
	/// </summary>
	private bool hasSplineMove = false;
	private float delayTime;

	private BoxCollider boxCollider;

	private event FishOnRemoveDelegate _Remove;
	private event FishOnRemoveDelegate _BeforeRemove;
	private event FishOnOffScreen _OffScreen;
	private event FishOnCheckOffScreen _CheckOffScreen;
	private event FishOnCheckLocked _CheckSelfLocked;

	private bool hasBeforeRemove = false;
	public Transform targetFrame;
	public Transform chain;
	public Transform similar;
	public SpriteRenderer dropItem;

	/// <summary>
	/// Captured in Awake; OnRemove and OnSpawned restore it after the death tween has scaled the
	/// fish to zero.
	/// </summary>
	private Vector3 oriScale;

	public bool isDeadFish = false;

	public int itemSign = 0;

	public bool isSpeedUp = false;

	/// <summary>
	/// Mirrors whether targetFrame is shown, so Update toggles the frame only when the lock state
	/// changes.
	/// </summary>
	private bool isLockedShow = false;

	void Awake(){
		boxCollider = gameObject.GetComponent<BoxCollider>();
		oriScale = transform.localScale;
	}

	void Start()
	{
		sm = gameObject.GetComponent<splineMove>();
		if(sm == null)sm = gameObject.AddComponent<splineMove>();
	}

	void Update()
	{
		isLock = _CheckSelfLocked(id);
		if(isLock){
			// _CheckOffScreen returns true for an on-screen point (isInScreen returns its result
			// directly). A false result means the locked fish has left view, so the owner is told
			// and the frame is hidden.
			if(!_CheckOffScreen(boxCollider.bounds.center)){
				_OffScreen(id);
				if(isLockedShow){
					OnLockBlur();
				}
			}else if(!isLockedShow){
				OnLock();
			}
		}else{
			if(isLockedShow){
				OnLockBlur();
			}
		}
	}

	/// <summary>
	/// The object is reused from a pool, so every flag is reset here. When a path is given,
	/// movement begins only after fishDelay seconds, through waitStartMove.
	/// </summary>
	public void OnInit(string fishid, PathManager path, float fishDelay, float fishSpeed, FishInfo info, int itemsign, FishOnRemoveDelegate onremove, FishOnOffScreen onOffScreen, FishOnCheckOffScreen onCheckOffScreen, FishOnCheckLocked onCheckSelfLocked)
	{
		id = fishid;
		fishInfo = info;
		canLock = isCanLock();
		lockWeight = fishInfo.value;
		fishType = fishInfo.id;
		itemSign = itemsign;
		setItemSign(itemsign);

		boxCollider.enabled = true;
		canCollider = true;

		_Remove = onremove;
		_CheckOffScreen = onCheckOffScreen;
		_OffScreen = onOffScreen;
		_CheckSelfLocked = onCheckSelfLocked;

		isDeadFish = false;

		hasSplineMove = false;
		if(path != null){
			sm = gameObject.GetComponent<splineMove>();
			if(sm == null)sm = gameObject.AddComponent<splineMove>();
			sm.pathContainer = path;
			delayTime = fishDelay;
			sm.speed = fishSpeed;
			sm.sendReachMessage = true;
			startMove();
			hasSplineMove = true;
		}

		hasBeforeRemove = false;
		isSpeedUp = false;
	}

	/// <summary>
	/// Overload for a fish without its own path: no movement is started. The before-remove callback
	/// is set after the base OnInit, because the base call clears hasBeforeRemove.
	/// </summary>
	public void OnInit(string fishId, FishInfo info, int itemsign, FishOnRemoveDelegate onremove, FishOnOffScreen onOffScreen, FishOnCheckOffScreen onCheckOffScreen, FishOnCheckLocked onCheckSelfLocked, FishOnRemoveDelegate onBeforeRemove){
		OnInit(fishId, null, 0, 0, info, itemsign, onremove, onOffScreen, onCheckOffScreen, onCheckSelfLocked);
		hasBeforeRemove = true;
		_BeforeRemove = onBeforeRemove;
	}

	public void OnHit(){

		if(animator != null){
			// The hit reaction starts only from a state tagged "swim", so hits that land during
			// the hit animation do not restart it.
			if(animator.GetCurrentAnimatorStateInfo(0).IsTag("swim")){
				animator.SetBool("hit", true);
				animator.SetBool("swim", false);
				StartCoroutine(waitHitFinish());
			}
		}
	}

	public void OnLock(){
		if(targetFrame == null){
			return;
		}
		if(!targetFrame.gameObject.activeSelf){
			targetFrame.gameObject.SetActive(true);
		}
		isLockedShow = true;
	}

	public void OnLockBlur(){
		if(targetFrame == null){
			return;
		}
		if(targetFrame.gameObject.activeSelf){
			targetFrame.gameObject.SetActive(false);
		}
		isLockedShow = false;
	}

	public void OnDead(){
		SoundManager.getInstance().PlayFishDeadSoundEffect(fishDeadSound);
		hideSpecialSign();
		isDeadFish = true;
		OnLockBlur();
		// Reports the id through the off-screen callback, just as Update does when a locked fish
		// leaves view.
		_OffScreen(id);
		if(hasSplineMove){
			sm.Stop();
		}
		// With the collider off, the dead fish takes no more hits and no lock raycasts.
		boxCollider.enabled = false;
		canCollider = false;
		StartCoroutine(waitDie());
	}

	/// <summary>
	/// The before-remove callback runs only for fish set up through the second OnInit. Stopping
	/// iTween ends any unfinished death shrink before the scale is restored.
	/// </summary>
	public void OnRemove(){
		if(hasBeforeRemove){
			_BeforeRemove(id);
		}
		_Remove(id);
		iTween.Stop(gameObject);
		transform.localScale = oriScale;
	}

	public void OnSpeedUp(int speed){
		isSpeedUp = true;
		sm.ChangeSpeed(speed);
	}

	private void startMove(){
		StartCoroutine(waitStartMove());
	}

	private IEnumerator waitStartMove(){
		yield return new WaitForSeconds(delayTime);
		sm.StartMove();
	}

	private bool isCanLock(){
		return (fishInfo.size == FishSizeType.Middle || fishInfo.size == FishSizeType.Large);
	}

	public bool isInScreen(){
		if(boxCollider == null || _CheckOffScreen == null){
			return false;
		}
		return _CheckOffScreen(boxCollider.bounds.center);
	}

	public bool IsLock(){
		return isLock;
	}

	public void ReachedEnd(){
		OnLockBlur();
		OnRemove();
	}

	/// <summary>
	/// Waits until the animator is in a "dead"-tagged state that is at least 80% played. It then
	/// scales the fish to zero over 0.5 s and removes it. A fish without an animator is removed
	/// after a fixed 1.2 s.
	/// </summary>
	private IEnumerator waitDie(){
		if(animator != null){
			animator.SetBool("dead", true);
			while(!animator.GetCurrentAnimatorStateInfo(0).IsTag("dead")){
				yield return null;
			}
			while(animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8){
				yield return null;
			}
			iTween.ScaleBy(
				gameObject,
				iTween.Hash(
					"amount",
					new Vector3(0,0,0),
					"time",
					0.5f,
					"easetype",
					iTween.EaseType.easeInSine
				)
			);
			yield return new WaitForSeconds(0.5f);
		}else{
			yield return new WaitForSeconds(1.2f);
		}
		OnRemove();
	}

	public void OnSpawned(){
		// Parks the fish at (-1000, -1000, 0) with its original scale until it is placed.
		transform.position = new Vector3(-1000, -1000, 0);
		transform.localScale = oriScale;
	}

	public void OnDespawned(){
	}

	public void handleBeHit(){
		StartCoroutine(waitHitFinish());
	}

	/// <summary>
	/// Waits for the animator to leave "swim". If it is now in "beHit", it waits for the clip to
	/// finish or for dead to be set; a dead fish keeps its flags so the death animation is not
	/// overridden.
	/// </summary>
	private IEnumerator waitHitFinish(){
		while(animator.GetCurrentAnimatorStateInfo(0).IsTag("swim")){
			yield return null;
		}
		if(animator.GetCurrentAnimatorStateInfo(0).IsTag("beHit")){
			while(!animator.GetBool("dead") && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1){
				yield return null;
			}
			if(animator.GetBool("dead")){
				yield break;
			}
			animator.SetBool("hit", false);
			animator.SetBool("swim", true);
		}
	}

	/// <summary>
	/// Sign 0 hides all marks; 1–4 show the drop sprite from GD; 5 shows only the chain; 6 shows
	/// only similar. Example: sign 5 hides dropItem, turns chain on and turns similar off. Nothing
	/// changes when dropItem is unassigned.
	/// </summary>
	private void setItemSign(int sign){
		if(dropItem != null){
			if(sign == 0){
				dropItem.gameObject.SetActive(false);
				chain.gameObject.SetActive(false);
				similar.gameObject.SetActive(false);
			}else if(sign < 5){
				dropItem.gameObject.SetActive(true);
				dropItem.sprite = GameCenter.GD.GetFishItemSign(sign);
			}else{
				dropItem.gameObject.SetActive(false);
			}

			chain.gameObject.SetActive(sign == 5);
			similar.gameObject.SetActive(sign == 6);
		}
	}

	private void hideSpecialSign(){
		if(dropItem == null){
			return;
		}
		dropItem.gameObject.SetActive(false);
		chain.gameObject.SetActive(false);
		similar.gameObject.SetActive(false);
	}
}
