/*
 * Turns touch input into shots. Press, drag and click events keep the aim point nowPos up to date.
 * Each frame, Update either fires continuously while auto-fire is on, or fires once a press has
 * been held for 0.3 s. Every bullet passes through FireBullet, which checks the cooldown flag and
 * GameCenter's ammo and shot-count limits; FireOnce then invokes the fire callback and holds the
 * cooldown for 1/fireRate seconds. OnInit stores the four callbacks that carry lock, fire, torpedo
 * and rotate requests out, and must run before Update reaches its firing branches. The rage, lock
 * and auto skills end on coroutine timers that report back to GameCenter.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Chooses what a click fires; OnClick reads it from GameCenter.NowFireStatus.nextShoot.
/// </summary>
public enum FireAmmoType
{
    Bullet,
    Torpedo,
}

// 锁定鱼
public delegate void FireControlOnLockDelegate(string fishid);
// 开火委托
public delegate void FireControlOnFireDelegate(Vector3 nowPos);
// 发射鱼雷委托
public delegate void FireControlOnFireTorpedoDelegate(Vector3 nowPos);
// 定炮管委托
public delegate void FireControlOnRatateDelegate(Vector3 nowPos);

public class FireControl : MonoBehaviour
{
	private event FireControlOnLockDelegate _lockFish;
	private event FireControlOnFireDelegate _fire;
	private event FireControlOnFireTorpedoDelegate _fireTorpedo;
	private event FireControlOnRatateDelegate _rotate;

	private bool isPress = false;

	private float pressDuration;
	/// <summary>
	/// Seconds a press must be held before Update starts firing, so a shorter tap fires only
	/// through OnClick.
	/// </summary>
	private float pressTimeTolerate = 0.3f;

	/// <summary>
	/// False while a FireOnce cooldown is pending; FireBullet refuses every shot until it is true
	/// again.
	/// </summary>
	private bool weaponCooldowned = true;

	/// <summary>
	/// Screen-space aim point passed to the callbacks; it holds this fixed starting value until the
	/// first touch or OnSetNowPos replaces it.
	/// </summary>
	private Vector3 nowPos = new Vector3(560f,300f,0f);

	private IEnumerator autoFireCoroutine;

	private LayerMask fishMask;

	void Start()
	{
		GameCenter.RegistFireControl(this);
		// Mask with only the "Fish" layer bit set, so the raycast in detectOnLockFish can hit only
		// fish colliders.
		fishMask = (1<<LayerMask.NameToLayer("Fish"));
	}

	void Update()
	{
		if(!GameCenter.IsState(SystemStatus.Game) && !GameCenter.IsState(SystemGameStatus.InGame)){
			return;
		}

		// Auto-fire ignores the press state and tries to shoot every frame; the cooldown in
		// FireBullet sets the real rate.
		if(GameCenter.NowFireStatus.isAutoFire){
			_rotate(nowPos);
			FireBullet(nowPos);
		}else if(isPress){
			_rotate(nowPos);
			// Example: at 60 fps the hold passes 0.3 s after about 18 frames, and each frame after
			// that tries a shot, limited by the cooldown.
			pressDuration += Time.deltaTime;
			if(pressDuration >= pressTimeTolerate){
				FireBullet(nowPos);
			}
		}
	}

	public void OnInit(FireControlOnLockDelegate lockfish, FireControlOnFireDelegate userfire, FireControlOnFireTorpedoDelegate userfiretorpedo, FireControlOnRatateDelegate userrotate){
		_lockFish = lockfish;
		_fire = userfire;
		_fireTorpedo = userfiretorpedo;
		_rotate = userrotate;
	}

	/// <summary>
	/// A release also resets the hold timer through OnRelease, so the next press waits the full
	/// tolerance again.
	/// </summary>
	public void OnPress(bool pressed){
		nowPos = UICamera.currentTouch.pos;
		if(pressed){
			isPress = true;
		}else{
			OnRelease();
		}

	}

	public void OnRelease(){
		isPress = false;
		pressDuration = 0;
	}

	public void OnClick(){
		nowPos = UICamera.currentTouch.pos;

		// Torpedoes skip both the lock-target checks and the bullet cooldown.
		if(GameCenter.NowFireStatus.nextShoot == FireAmmoType.Torpedo){
			FireTorpedo(nowPos);
		}else{
			OnTriggerFireBullet();
		}

	}

	public void OnSetNowPos(Vector3 pos){
		nowPos = pos;
	}

	public void OnTriggerFireBullet(Vector3 pos){
		nowPos = pos;
		FireBullet(nowPos);
	}

	private void OnTriggerFireBullet(){
		// With lock active, a click whose ray reaches a lockable fish other than the current
		// target sends that fish's id to the lock callback instead of firing; in every other case
		// the bullet is fired.
		if(GameCenter.NowFireStatus.isLockFish){
			FishControl lockFish;
			if(detectOnLockFish(nowPos, out lockFish)){
				if(lockFish.id == GameCenter.NowFireStatus.lockFishId){
					FireBullet(nowPos);
				}else{
					_lockFish(lockFish.id);
				}
			}else{
				FireBullet(nowPos);
			}
		}else{
			FireBullet(nowPos);
		}
	}

	public void OnDrag(){
		nowPos = UICamera.currentTouch.pos;
	}

	/// <summary>
	/// Casts a ray from the screen point through the main camera, limited by GS.RaycastDistance and
	/// the fish mask. It returns the first hit in the RaycastAll array that has a FishControl, is
	/// lockable and is not already the lock target.
	/// </summary>
	private bool detectOnLockFish(Vector3 pos,out FishControl lockFish)
	{
		lockFish = null;
		bool ret = false;
		Camera gameCamera = Camera.main;
		Ray ray = gameCamera.ScreenPointToRay (pos);
		RaycastHit[] hits = Physics.RaycastAll(ray, GameCenter.GS.RaycastDistance, fishMask.value);
		if(hits.Length > 0){
			for(int i = 0; i < hits.Length; i++){
				FishControl fc = hits[i].collider.GetComponent<FishControl>();
				if(fc != null && fc.canLock && fc.id != GameCenter.NowFireStatus.lockFishId){
					lockFish = fc;
					ret = true;
					break;
				}
			}
		}
		return ret;
	}

	private void FireTorpedo(Vector3 pos){
		if(_fireTorpedo != null){
			// Torpedoes and bullets are both withheld while GameCenter.SceneStartWithFormaiton is
			// true.
			if(!GameCenter.SceneStartWithFormaiton){
				_fireTorpedo(pos);
			}
		}else{
			Debug.LogWarning("[Fire Control] FireControlOnFireTorpedoDelegate not Init!");
		}
	}

	private void FireBullet(Vector3 pos){
		if(weaponCooldowned && GameCenter.IsUserBulletEnough() && GameCenter.IsUserUnderFireMaxCount()){
			if(!GameCenter.SceneStartWithFormaiton){
				StartCoroutine(FireOnce(pos));
			}
		}
	}

	private IEnumerator FireOnce(Vector3 pos){
		if(_fire != null){
			_fire(pos);
		}else{
			Debug.LogWarning("[Fire Control] FireControlOnFireDelegate not Init!");
		}
		// The flag is cleared in the same call that fired, before the coroutine first yields, so a
		// second FireBullet in the same frame is already blocked.
		weaponCooldowned = false;
		// fireRate is shots per second: for example, a rate of 4 gives a 0.25 s gap.
		yield return new WaitForSeconds(1f/GameCenter.NowFireStatus.fireRate);
		weaponCooldowned = true;
	}

	private IEnumerator SimpleCooldown(){
		weaponCooldowned = false;
		yield return new WaitForSeconds(1f/GameCenter.NowFireStatus.fireRate);
		weaponCooldowned = true;
	}

	/// <summary>
	/// Each call starts its own timer, so calling it twice schedules two separate rage-end calls.
	/// </summary>
	public void StartRageFire(){
		StartCoroutine(FireRageCooldown(GameCenter.NowFireStatus.rageDuration));
	}

	private IEnumerator FireRageCooldown(float duration){
		yield return new WaitForSeconds(duration);
		GameCenter.UserOnRage(GameCenter.NowUser.userId, false);
	}

	public void StartLockFire(){
		StartCoroutine(FireLockCooldown(GameCenter.NowFireStatus.lockDuration));
	}

	private IEnumerator FireLockCooldown(float duration){
		yield return new WaitForSeconds(duration);
		GameCenter.UserOnUseSkill(SkillType.Lock, false);
	}

	public void StartAutoFire(){
		StartCoroutine(FireAutoCooldown(GameCenter.NowFireStatus.autoDuration));
	}

	private IEnumerator FireAutoCooldown(float duration){
		yield return new WaitForSeconds(duration);
		GameCenter.UserOnUseSkill(SkillType.Auto, false);
	}

	/// <summary>
	/// Acts only while auto-fire is on: it ends the skill and sets the auto skill to Disabled.
	/// </summary>
	public void StopAutoFire(){
		if(GameCenter.NowFireStatus.isAutoFire){
			GameCenter.UserOnUseSkill(SkillType.Auto, false);
			GameCenter.SKILL.SetAuto(SkillStatus.Disabled, true);
		}
	}
}
