/*
 * Moves one pooled bullet and resolves what it hits. BatteryControl calls init with the direction,
 * speed, lock target and two delegates. Update then bounces a free bullet off the screen edges or
 * steers a locked one at its fish, raycasts for fish and moves the bullet. On a hit the bullet
 * plays a net particle, returns itself to the pool and reports a fish id through the report
 * delegate.
 */
using UnityEngine;
using System.Collections;

public delegate FishControl[] BulletOnCheckNetFish(Vector3 center, float netSize, FishControl hittedFish);
public delegate void BulletOnReportHit(string fishId, string bulletId);

public class BulletControl : MonoBehaviour {
	
	private int colliderType;
	private Vector3 direction;
	private float speed;
	private bool isLock;
	private FishControl lockFish;

	public Transform fishNetPrefab;

	private TorpedoType torpedoType;
	private Vector3 targetPos;
	private float lastDistance;
	private float deltaDistance;
	private string bulletId;
	private LayerMask fishmask;
	private float netSize;
	private event BulletOnCheckNetFish _checkNetFish;
	private event BulletOnReportHit _reportHit;
	private FishControl hittedFish;
	private bool mStartTurn;
	private int batteryIndex;

	void Start()
	{
		// Bitmask for the Fish layer, so the raycast ignores every other layer.
		fishmask = 1 <<  LayerMask.NameToLayer("Fish");
	}
	
	void Update () {
		if (!isLock)
		{
			// Off screen and moving outward, a free bullet mirrors one axis of its direction per
			// frame, x before y, so it comes back in.
			if (!GameCenter.IsInScreen(transform.position))
			{
				if ((transform.position.x < GameCenter.GS.screenEdge.maxLeft && direction.x < 0) 
				    || (transform.position.x > GameCenter.GS.screenEdge.maxRight && direction.x > 0))
				{
					direction = new Vector3(-direction.x, direction.y, 0);
				}
				else if ((transform.position.y < GameCenter.GS.screenEdge.maxBack && direction.y < 0)
				         || transform.position.y > GameCenter.GS.screenEdge.maxForward && direction.y > 0)
				{
					direction = new Vector3(direction.x, -direction.y, 0);
				}
				setRotation(direction);
			}
		}
		else
		{
			// Once the locked fish can no longer be hit, the bullet drops the lock and flies
			// straight on.
			if (lockFish.canCollider)
			{
				if (mStartTurn)
				{					
					Vector3 realBoxPos = lockFish.gameObject.GetComponent<BoxCollider>().bounds.center;
					Vector3 target = new Vector3(realBoxPos.x, realBoxPos.y, 0);
					Vector3 toTarget = target - transform.position;
					direction = new Vector3(toTarget.x, toTarget.y, 0).normalized;
					setRotation(direction);
				}
			}
			else
			{
				isLock = false;
			}
		}
		
		checkCollider();

		transform.Translate(speed * direction * Time.deltaTime, Space.World);
	}

	public void init(Vector3 _direction, float _speed, bool _isLock, FishControl _lockFish, string _bulletId, float _netSize, int _batteryIndex, 
	                 BulletOnCheckNetFish onchecknetfish, BulletOnReportHit onreporthit)
	{
		direction = _direction;
		speed = _speed;
		isLock = _isLock;
		lockFish = _lockFish;
		bulletId = _bulletId;
		netSize = _netSize;
		batteryIndex = _batteryIndex;
		_checkNetFish = onchecknetfish;
		_reportHit = onreporthit;

		if (isLock)
		{
			// Battery index 1 bullets wait 0.075 s before homing, so the side bullets of a triple
			// shot first leave along their own angles.
			if (batteryIndex == 1)
			{
				mStartTurn = false;
				StartCoroutine(waitTurn());
			}
			else
			{
				mStartTurn = true;
			}
		}
	}
	
	private void checkCollider()
	{
		// The ray runs along +z from the bullet; a free bullet checks only the first hit, while a
		// locked one searches all hits for its target.
		RaycastHit[] hits = Physics.RaycastAll(transform.position, Vector3.forward, GameCenter.GS.RaycastDistance, fishmask);
		if (hits.Length > 0)
		{
			for (int i = isLock ? hits.Length : 1, j = 0; j < i; j++)
			{
				if (hits[j].point.z < GameCenter.GS.RaycastDistance)
				{
					FishControl fish = hits[j].collider.gameObject.GetComponent<FishControl>();

					// Speeded-up fish cannot be hit; a locked bullet meeting its target then drops
					// the lock and flies on, without hitting the fish behind it.
					if(fish.isSpeedUp){
						if (isLock && fish.id == lockFish.id)
						{
							isLock = false;
							break;
						}
					}
					else
					{
						if (isLock && fish.id == lockFish.id)
						{
							fish.OnHit();
							hittedFish = fish;
							onHit(transform.position);
						}
						else if (!isLock)
						{
							fish.OnHit();
							hittedFish = fish;
							onHit(transform.position);
						}
					}
				}
			}
		}
	}

	private void onHit(Vector3 pos)
	{
		playFishNetParticle(pos);
		if (transform.gameObject.activeSelf)
		{
			GameCenter.PutIntoPool(SystemPoolType.BulletPool, transform);
		}

		// A locked bullet reports its target. A free one asks the net delegate which fish its net
		// covers, flashes them all and reports one at random; with three fish, Random.Range(0, 3)
		// picks index 0, 1 or 2. With no fish it reports a null id.
		if (isLock)
		{
			if (bulletId != null && _reportHit != null)
			{
				_reportHit(lockFish.id, bulletId);
			}
		}
		else
		{
			if (_checkNetFish != null)
			{
				FishControl[] fishes = _checkNetFish(pos, netSize, hittedFish);
			
				if (fishes.Length > 0)
				{
					foreach (FishControl fish in fishes)
					{
						fish.OnHit();
					}
					if (bulletId != null && _reportHit != null)
					{
						_reportHit(fishes[Random.Range(0, fishes.Length)].id, bulletId);
					}
				}
				else
				{
					if (bulletId != null && _reportHit != null)
					{
						_reportHit(null, bulletId);
					}
				}
			}
		}
	}
	
	void playFishNetParticle(Vector3 pos)
	{
		Transform particle = GameCenter.GetFromtoPool(SystemPoolType.ParticlePool, fishNetPrefab);
		particle.position = pos;
		particle.GetComponent<ParticleSystem>().Play();
		particle.GetComponent<UIParticle>().waitPlayEnd();
	}

	void setRotation(Vector3 direction)
	{
		// The angle is measured from +y, with 180 added for downward directions. For example,
		// (1,-1) gives -45 plus 180, so 135, applied as z -135. A zero direction gives NaN, and
		// the bullet goes back to the pool.
		float angle = Mathf.Atan(direction.x/direction.y) * 180 / 3.14159f;
		if (direction.y < 0)
		{
			angle += 180;
		}
		if (!float.IsNaN(angle))
		{
			transform.localEulerAngles = new Vector3(0, 0, -angle);
		}
		else
		{
			Debug.LogWarning("[Bullet Control] Rotote Bullet Error! ");
			if (transform.gameObject.activeSelf)
			{
				GameCenter.PutIntoPool(SystemPoolType.BulletPool, transform);
			}
		}

	}

	IEnumerator waitTurn()
	{
		yield return new WaitForSeconds(0.075f);
		mStartTurn = true;
	}

}
