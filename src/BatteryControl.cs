/*
 * Runs one player seat at the table. It shows the seated user's name, coins, diamonds, VIP tag,
 * level and gun value, and swaps the gun model when the battery or gun value changes. It aims the
 * muzzle and spawns pooled bullets on fire, and plays chat, bingo, torpedo and level-up effects.
 * Start resets the seat to empty and registers it under registIndex, and OnInit then supplies the
 * delegates that approve gun value steps and report the locked fish. OnUserJoin fills the seat and
 * sets gameReadyToPlay, after which Update re-aims at the locked fish every frame until OnUserLeft
 * clears the seat.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Returns whether a gun value step is accepted; isPlus asks for a raise, and gunValue receives the
/// value to apply and show.
/// </summary>
public delegate bool BatteryOnChangeGunValueDelegate(bool isPlus, out int gunValue);
/// <summary>
/// Returns whether the seat at batteryIndex has a locked fish and passes that fish out through
/// lockFish; Update calls it every frame.
/// </summary>
public delegate bool BatteryOnCheckLockFish(int batteryIndex, out FishControl lockFish);

[System.Serializable]
public struct BatteyWeaponSetting
{
    public int minGunValue;
    public int maxGunValue;
    public string weaponId;
}

public class BatteryControl : MonoBehaviour {

	#region UnityCallbackClasses
	/// <summary>
	/// On-screen slot of this seat; slots above 1 sit at the top, so their user panel parks at y
	/// 280 instead of -280 and their bullets are flipped.
	/// </summary>
	public int registIndex;
	/// <summary>
	/// Seat number received in OnUserJoin, kept apart from registIndex; calculateBatteryDirection
	/// and isSelfMainUser compare it with GameCenter.ShipNowUserIndex.
	/// </summary>
	private int shipIndex;

	private bool isInited;

	public Animator gunAnimator;

	public UISprite shipBgr;
	public TweenAlpha gunFireTa;
	public GameObject waitJoin;
	public GameObject userHolder;
	public GameObject muzzle;
	public GameObject buttonHolder;
	public UISprite vipTag;
	public UILabel coinLabel;
	public UILabel diamondLabel;
	public UILabel nameLabel;
	public UILabel gunValueLabel;
	public LockBarControl lockBarControl;
	public GameObject rageEffect;
	public ParticleSystem changeGunEffect;
	public GameObject ratioHolder;
	public UILabel gunRatioLable;
	public GameObject deskTag;
	public GameObject pvpHolder;
	public UILabel pvpBulletLabel;
	public UILabel pvpScoreLabel;
	public GameObject chatHolder;
	public UISprite chatBgr;
	public UILabel chatLabel;
	public UIBingo bingo;
	public UILevelControl levelControl;
	public UILevelUpEffect levelEffect;
	public UIUserCard userCard;

	private Transform bullet;
	private Transform bulletRage;
	private BatteryInfo nowBatteryInfo;
	private WeaponInfo nowWeaponInfo;

	private FishControl lockFish;
	private bool isLockFish;
	private bool nowRageState;
	private bool gameReadyToPlay;
	private UserData userData;
	private float maxAngle = 90;
	/// <summary>
	/// True when the joined seat is the local player's; it gates the gun change effect and the
	/// level-up effect, and it is the flag sent with bullet hits.
	/// </summary>
	private bool isSelfMainUser;

	void Start()
	{
		// Puts the seat in its waiting state before it is registered with GameCenter.
		OnUserLeft();
		GameCenter.RegistBattery(registIndex, this);
	}

	void Update () {
		if (isInited) {
			if (gameReadyToPlay) {
				// The delegate refreshes lockFish every frame, so OnRotate and the lock bar follow
				// whatever fish is locked now; aiming uses the screen position of the fish's box
				// collider center.
				isLockFish = _checkLockFish(registIndex, out lockFish);
				if (isLockFish) {
					Vector3 realBoxPos = lockFish.gameObject.GetComponent<BoxCollider>().bounds.center;
					Vector3 targetPos = Camera.main.WorldToScreenPoint(realBoxPos);
					muzzle.transform.localEulerAngles = new Vector3(0, 0, calculateBatteryDirection(targetPos));

					lockBarControl.setLockFish(lockFish);
				} else {
					lockBarControl.setLockFish(null);
				}
			}
		}
	}
	#endregion

	private event BatteryOnChangeGunValueDelegate _ChangeGunValue;
	private event BatteryOnCheckLockFish _checkLockFish;

	#region Publish Methods
	public void OnInit(BatteryOnChangeGunValueDelegate changeGunValue, BatteryOnCheckLockFish checkLockFish)
	{
		// Until this runs, isInited stays false and Update does nothing, so the lock delegate is
		// never called before it is set.
		isInited = true;
		_ChangeGunValue = changeGunValue;
		_checkLockFish = checkLockFish;
	}
	
	public void OnUserJoin(UserData user, int index)
	{
		shipIndex = index;
		userData = user;
		waitJoin.SetActive(false);
		userHolder.SetActive(true);
		// Slides the user panel from the offset set in OnUserLeft back to its resting place in
		// half a second.
		TweenPosition.Begin(userHolder, 0.5f, Vector3.zero);

		nameLabel.text = user.userNickname;
		coinLabel.text = user.coin.ToString();
		diamondLabel.text = user.diamond.ToString();
		gunValueLabel.text = user.nowGunValue.ToString();
		
		// userData must already be set here, since OnSetBattery picks the weapon from
		// userData.nowGunValue.
		OnSetBattery(user.batteryInfo);

		levelControl.OnInit(GameCenter.GD.levelUpgradeInfoes, user.level, user.exp, GameCenter.MaxLevelDefine);

		vipTag.spriteName = "VIP" + user.vipLevel.ToString();

		// The local player only lands in slot 0 or 1: user index 0 or 2 maps to slot 0, and 1 or 3
		// to slot 1. Only that seat gets the buttons, the own ship sprite and the desk tag.
		if (((GameCenter.ShipNowUserIndex == 0 && registIndex == 0) || (GameCenter.ShipNowUserIndex == 2 && registIndex == 0)))
		{
			buttonHolder.SetActive(true);
			shipBgr.spriteName = "Usership1";

			deskTag.SetActive(true);
			// Started by name so OnUserLeft can stop it by name.
			StartCoroutine("hideDeskTag");

			// The ratio badge shows only for ratios above 1; for example, gunRatio 3 gives the
			// text x3.
			ratioHolder.SetActive(GameCenter.NowSceneInfo.gunRatio > 1);
			gunRatioLable.text = GameCenter.NowSceneInfo.gunRatio > 1 ? "x" + GameCenter.NowSceneInfo.gunRatio : string.Empty;
		}
		else if ((GameCenter.ShipNowUserIndex == 1 && registIndex == 1) || (GameCenter.ShipNowUserIndex == 3 && registIndex == 1))
		{
			buttonHolder.SetActive(true);
			shipBgr.spriteName = "Usership1";

			deskTag.SetActive(true);
			StartCoroutine("hideDeskTag");

			ratioHolder.SetActive(GameCenter.NowSceneInfo.gunRatio > 1);
			gunRatioLable.text = GameCenter.NowSceneInfo.gunRatio > 1 ? "x" + GameCenter.NowSceneInfo.gunRatio : string.Empty;
		}
		else {
			buttonHolder.SetActive(false);
			shipBgr.spriteName = "Usership2";
		}

		UIEventListener.Get(shipBgr.gameObject).onClick = ShowUserCard;

		shipBgr.MakePixelPerfect();
		gameReadyToPlay = true;

		isSelfMainUser = shipIndex == GameCenter.ShipNowUserIndex;
	}

	public void OnUserLeft()
	{
		waitJoin.SetActive(true);
		userHolder.SetActive(false);
		// Parks the hidden panel 280 units from its resting place, above for top slots and below
		// for bottom ones, ready for the slide in OnUserJoin.
		userHolder.transform.localPosition = new Vector3(0, registIndex > 1 ? 280 : -280, 0);
		rageEffect.SetActive(false);
		bingo.closeBingo();
		if (deskTag != null)
		{
			StopCoroutine("hideDeskTag");
			deskTag.SetActive(false);
		}
		if (gunRatioLable != null)
		{
			ratioHolder.SetActive(false);
			gunRatioLable.text = string.Empty;
		}
		// Stops Update from aiming or feeding the lock bar while the seat is empty.
		gameReadyToPlay = false;
	}

	public void OnCoinChange(int coin)
	{
		coinLabel.text = coin.ToString();
	}

	public void OnDiamondChange(int diamond)
	{
		diamondLabel.text = diamond.ToString();
	}
	public void OnVipChange(int level)
	{
		vipTag.spriteName = "VIP" + level.ToString();
	}
	public void OnLockFish(FishControl fish)
	{
		// A null fish is ignored, so this cannot clear the lock; Update does that through the lock
		// delegate.
		if (fish != null)
		{
			lockFish = fish;
			lockBarControl.setLockFish(fish);
		}
	}
	
	public void OnRageState(bool onRage)
	{
		// Only a change of state touches the label color and the rage effect.
		if (nowRageState != onRage)
		{
			if (onRage)
			{
				gunValueLabel.color = Color.red;
				rageEffect.SetActive(true);
			}
			else
			{
				gunValueLabel.color = Color.white;
				rageEffect.SetActive(false);
			}
			nowRageState = onRage;
		}	
	}
	
	/// <summary>
	/// The weapon is picked from the stored user's gun value and the label shows the value passed
	/// in, so callers store the new value on the user first.
	/// </summary>
	public void OnSetGunValue(int value)
	{
		WeaponInfo info = GameCenter.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(userData.nowGunValue));
		ChangeBattery(info);
		gunValueLabel.text = value.ToString();
	}
	
	public void OnFire(Vector3 pos, int gunValue, string bulletId, FishControl _lockFish = null)
	{	
		// Restarting by name makes a rapid shot begin the fire animation again instead of running
		// a second copy alongside the last one.
		StopCoroutine("fireAnimation_0");
		StartCoroutine("fireAnimation_0");

		float angle;

		if (_lockFish == null)
		{
			angle = calculateBatteryDirection(pos);
		}
		else
		{
			Vector3 realBoxPos = _lockFish.gameObject.GetComponent<BoxCollider>().bounds.center;
			Vector3 targetPos = Camera.main.WorldToScreenPoint(realBoxPos);
			angle = calculateBatteryDirection(targetPos);
		}
		muzzle.transform.localEulerAngles = new Vector3(0, 0, angle);

		createBullet(angle, _lockFish != null, _lockFish, bulletId);
		// Battery index 1 fires three bullets. The extra ones take ids 1 and 2 from
		// GetTripleBulletId, fly 15 degrees to the left and right, and start from the side offsets
		// in calculateBulletStartPos.
		if (nowBatteryInfo.index == 1)
		{
			string[] bullets = GameCenter.GetTripleBulletId(bulletId);
			createBullet(angle+15, _lockFish != null, _lockFish, bullets[1], 1);
			createBullet(angle-15, _lockFish != null, _lockFish, bullets[2], 2);
		}
		
		// Runs after the bullets exist, so they use the gun and bullet prefab from before any
		// weapon switch this call causes.
		OnSetGunValue(gunValue);
		SoundManager.getInstance().PlayFireSound(nowWeaponInfo.fireSound);
	}

	public void OnFireTorpedo(Vector3 pos, TorpedoType torpedoType, string torpedoSign)
	{
		// Without a torpedo prefab nothing plays and nothing is sent; only a log line is written.
		if (GameCenter.GD.GetTorpedoPrefab(torpedoType) != null)
		{
			// pos is a screen position; the effect goes to its world point flattened to z 0.
			Vector3 screenPos = Camera.main.ScreenToWorldPoint(pos);
			Vector3 effectPos = new Vector3(screenPos.x, screenPos.y, 0);
			GameCenter.ANI.PlayTorpedoEffect(registIndex, torpedoType, effectPos);

			// The hit message joins the alive fish ids with commas, so a, b and c become a,b,c; it
			// carries an empty string when no fish is alive.
			if (torpedoSign != null )
			{
				string[] allFishes = GameCenter.FM.GetAllAliveFish();
				if (allFishes.Length > 0)
				{
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					for (int i = 0; i < allFishes.Length; i++)
					{
						sb.Append(allFishes[i]);
						if (i!=allFishes.Length-1)
						{
							sb.Append(",");
						}
					}
					GameCenter.POST.MsgOut(NetMessageType.TorpedoHit, torpedoSign, sb.ToString());
				}
				else
				{
					GameCenter.POST.MsgOut(NetMessageType.TorpedoHit, torpedoSign, string.Empty);
				}
			}
		}
		else
		{
			Debug.Log("Terpedo Particle Is Not Exist");
		}
	}

	public void OnRotate(Vector3 pos)
	{
		// While a fish is locked the muzzle stays on it, so pointer moves are ignored.
		if (lockFish == null)
		{
			muzzle.transform.localEulerAngles = new Vector3(0, 0, calculateBatteryDirection(pos));
		}
	}

	public void OnChat(string desc)
	{
		chatHolder.SetActive(true);
		chatLabel.text = desc;
		iTween.ScaleFrom(chatHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		// Only an earlier chat timer is stopped; fire animation and desk tag hiding run on.
		StopCoroutine("hideChat");
		// Restarting the wait keeps the latest message up for a full six seconds.
		StartCoroutine("hideChat");
	}
	
	private IEnumerator hideChat()
	{
		yield return new WaitForSeconds(6.0f);
		chatHolder.SetActive(false);
	}
	#endregion
	
	#region Battery Methods
	public void OnSetBattery(BatteryInfo battery)
	{
		// Unlike ChangeBattery, this always rebuilds the gun, even for the same weapon. It also
		// records the battery that later gun value changes look weapons up in.
		nowBatteryInfo = battery;
		WeaponInfo info = GameCenter.GD.GetWeaponInfo(battery.GetWeaponInfoId(userData.nowGunValue));
		nowWeaponInfo = info;

		// The new gun model takes the old one's parent and is reset to the weapon's start position
		// with no rotation and unit scale.
		Transform parent = gunAnimator.transform.parent;
		Destroy(gunAnimator.gameObject);
		gunAnimator = ((GameObject)Instantiate(info.prefab)).GetComponent<Animator>();
		gunAnimator.transform.parent = parent;
		gunAnimator.transform.localEulerAngles = Vector3.zero;
		gunAnimator.transform.localScale = Vector3.one;
		gunAnimator.transform.localPosition = info.startPos;

		bullet = info.bullet;
		bulletRage = info.rageBullet;

		// Gun Change Effect
		if (isSelfMainUser && !changeGunEffect.isPlaying)
		{
			iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 3, "time", 0.15f, "easetype", iTween.EaseType.linear));
			changeGunEffect.Play();
		}
	}

	public void ChangeBattery(WeaponInfo info)
	{
		// Rebuilds only when the gun value maps to a different weapon, so the current model and
		// its running animation are kept otherwise.
		if (nowWeaponInfo != info)
		{
			nowWeaponInfo = info;

			Transform parent = gunAnimator.transform.parent;
			Destroy(gunAnimator.gameObject);
			gunAnimator = ((GameObject)Instantiate(info.prefab)).GetComponent<Animator>();
			gunAnimator.transform.parent = parent;
			gunAnimator.transform.localEulerAngles = Vector3.zero;
			gunAnimator.transform.localScale = Vector3.one;
			gunAnimator.transform.localPosition = info.startPos;

			bullet = info.bullet;
			bulletRage = info.rageBullet;
		}
	}

	public void UpdatePvpSelfInfo(int pvpBullet, int pvpScore)
	{
		if (!pvpHolder.activeSelf)
		{
			pvpHolder.SetActive(true);
		}
		// A negative bullet count shows as 0.
		pvpBulletLabel.text = pvpBullet >= 0 ? pvpBullet.ToString() : "0";

		pvpScoreLabel.text = pvpScore.ToString();
	}

	private void changeGunValue(bool isPlus)
	{
		// Starts from the local user's gun value. The delegate may reject the step by returning
		// false; without a delegate, the current value is simply applied again.
		int value = GameCenter.NowUser.nowGunValue;
		if (_ChangeGunValue == null || (_ChangeGunValue != null && _ChangeGunValue(isPlus, out value)))
		{
			WeaponInfo info = GameCenter.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(value));
			ChangeBattery(info);
			gunValueLabel.text = value.ToString();

			if (isSelfMainUser && !changeGunEffect.isPlaying)
			{
				iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 2, "time", 0.15f, "easetype", iTween.EaseType.linear));
				changeGunEffect.Play();
			}
		}
	}

	public void AddGunValue()
	{
		changeGunValue(true);
	}
	
	public void MinusGunValue()
	{
		changeGunValue(false);
	}
	#endregion
	
	#region Private Methods
	private void createBullet(float angle, bool isLock, FishControl _lockFish, string bulletId, int bulletIndex = 0)
	{
		// The rage state picks the rage bullet prefab; either one comes from the bullet pool.
		Transform tempBullet = GameCenter.GetFromtoPool(SystemPoolType.BulletPool, nowRageState ? bulletRage : bullet);
		Quaternion q = new Quaternion();
		Vector3 direction = Vector3.up;
		tempBullet.localEulerAngles = new Vector3(0, 0, angle);
		// Top slots fire downward: the base direction becomes down and the sprite turns an extra
		// 180 degrees, while the angle rotates the direction the same way for every slot.
		if (registIndex > 1)
		{
			direction = -direction;
			tempBullet.localEulerAngles = new Vector3(0 ,0 , angle + 180);
		}
		q.eulerAngles = new Vector3(0,0,angle);
		// For example, angle 30 on a bottom slot turns up into about (-0.5, 0.87), which points up
		// and to the left.
		direction = q * direction;
		tempBullet.position = calculateBulletStartPos(bulletIndex);
		
		// Speed and net size come from the user's current weapon. The battery index lets the
		// bullet delay homing for triple shots, and hits come back through bulletHitFish.
		tempBullet.GetComponent<BulletControl>().init(direction.normalized, userData.nowWeapon.speed, isLock, _lockFish, bulletId,userData.nowWeapon.netSize, nowBatteryInfo.index,
		                                              onchecknetfish:GameCenter.FM.GetFishInNet , onreporthit:bulletHitFish);
	}

	private void bulletHitFish(string fishId, string bulletId)
	{
		GameCenter.onUserBulletHit(fishId, bulletId, isSelfMainUser);
	}

	private Vector3 calculateBulletStartPos(int bulletIndex)
	{
		Vector3 localFirePos;
		// Index 0 starts firePos units up the muzzle's local y axis; indexes 1 and 2 start 80
		// units to the left and right, 20 lower.
		if (bulletIndex == 0)
		{
			localFirePos = muzzle.transform.TransformPoint(new Vector3( 0, nowWeaponInfo.firePos, 0) );
		}
		else if (bulletIndex == 1)
		{
			localFirePos = muzzle.transform.TransformPoint(new Vector3( -80, nowWeaponInfo.firePos - 20, 0) );
		}
		else
		{
			localFirePos = muzzle.transform.TransformPoint(new Vector3( 80, nowWeaponInfo.firePos - 20, 0) );
		}
		// The point goes from the UI camera into screen space and back out through the main camera
		// 20 units deeper, so the bullet spawns under the muzzle as seen on screen.
		Vector3 viewPos = UICamera.mainCamera.WorldToScreenPoint(localFirePos);
		
		return Camera.main.ScreenToWorldPoint(viewPos + Vector3.forward * 20);
	}

	private float calculateBatteryDirection(Vector3 touchPos)
	{
		Vector3 viewPos = UICamera.mainCamera.WorldToScreenPoint(muzzle.transform.position);
		// The angle is measured from straight up and negated, so a target to the right gives a
		// negative z rotation. A muzzle at (100,100) with a touch at (200,200) gives tan 1, then
		// 45 degrees, then -45.
		float tanA = (touchPos.x-viewPos.x) / (touchPos.y - viewPos.y);
		float arcTanA = Mathf.Atan(tanA);
		float angle = arcTanA * 180 / Mathf.PI;
		angle = -angle;

		// Atan only covers -90 to 90, so a touch behind the gun is turned by 180, with which side
		// counts as behind depending on where the local user sits. A touch at (200,0) from the
		// same muzzle gives 45, then -135, which the clamp below cuts to -90.
		if (GameCenter.ShipNowUserIndex <= 1)
		{
			if (shipIndex <= 1 && touchPos.y < viewPos.y)
			{
				angle += touchPos.x < viewPos.x ? 180 : -180;
			}
			else if (shipIndex > 1 && touchPos.y > viewPos.y)
			{
				angle += touchPos.x < viewPos.x ? -180 : 180;
			}
		}
		else
		{
			if (shipIndex > 1 && touchPos.y < viewPos.y)
			{
				angle +=  touchPos.x < viewPos.x ? 180 : -180;
			}
			else if (shipIndex <= 1 && touchPos.y > viewPos.y)
			{
				angle += touchPos.x < viewPos.x ? -180 : 180;
			}
		}

		if (angle >= maxAngle)
		{
			angle = maxAngle;
		}
		else if (angle <= -maxAngle)
		{
			angle = -maxAngle;
		}
		return angle;
	}

	private void resetFireAnimationToBegin(int index)
	{
		if (gunFireTa != null)
		{
			// Flashes the fire sprite to full alpha in 0.1 s; gunFireAnimation fades it out again
			// 0.1 s later.
			gunFireTa.value = 0;
			TweenAlpha.Begin(gunFireTa.gameObject, 0.1f, 1);
			StartCoroutine(gunFireAnimation(gunFireTa));
		}

		if (gunAnimator != null)
		{
			// Replays the fapao state from its start and updates the animator at once, so the
			// state info read by the fire coroutines already refers to the restarted clip.
			gunAnimator.Play(Animator.StringToHash("Base Layer.fapao"), 0, 0);
			gunAnimator.Update(0);
		}
	}

	IEnumerator gunFireAnimation(TweenAlpha ta)
	{
		yield return new WaitForSeconds(0.1f);
		TweenAlpha.Begin(ta.gameObject, 0.1f, 0);
	}

	IEnumerator fireAnimation_0()
	{
		resetFireAnimationToBegin(0);
		// Waits for the fire clip to play through once, then returns the gun to its wait state.
		while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
	}

	IEnumerator fireAnimation_1()
	{
		resetFireAnimationToBegin(1);
		while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
	}

	IEnumerator fireAnimation_2()
	{
		resetFireAnimationToBegin(2);
		while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
	}

	IEnumerator fireAnimation_3()
	{
		resetFireAnimationToBegin(3);
		while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
	}

	IEnumerator hideDeskTag()
	{
		// The desk tag stays up for three seconds after the local user joins.
		yield return new WaitForSeconds(3);
		deskTag.SetActive(false);
	}
	#endregion

	#region Bingo Method
	public void ShowBingo(int coin, string torpedoId = null)
	{
		bingo.showBingo(coin, torpedoId, false);
	}

	public void ShowTorpedoBingo(int coin)
	{
		bingo.showBingo(coin, null, true);
	}

	public void OnUserLevelUp(int level, long exp, IdWithCount[] iwc)
	{
		levelControl.OnLevelUp(level, exp);
		userCard.SetUserInfo(userData);
		// Every seat updates its level bar and card, but only the local player sees the level-up
		// reward effect.
		if (isSelfMainUser)
		{
			levelEffect.ShowEffect(level, iwc);
		}
	}

	public void OnUserLevelProgress(long newExp)
	{
		levelControl.OnProgress(newExp);
	}
	#endregion

	public void ShowUserCard(GameObject go)
	{
		// Clicking the ship toggles the card and refreshes it from userData each time it opens.
		if (!userCard.holder.activeSelf)
		{
			userCard.SetUserInfo(userData);
			userCard.ShowCard();
		}
		else
		{
			HideUserCard();
		}
	}

	public void HideUserCard()
	{
		userCard.HideCard();
	}
}
