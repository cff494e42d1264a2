/*
 * Keeps the registry of live fish by id and the lock target of each user, and answers hit, net and
 * lock queries. CreateFish takes a fish from the pool, initialises its FishControl with this
 * manager's removeFish, onFishLostLock and isFishLocked callbacks, and registers it; removeFish
 * returns it to the pool and unregisters it. LockFishList maps user id to fish id, and each change
 * to it rebuilds nowLockFishIdList. OnInit sets the callback that reports new locks and the empty
 * lock snapshot, so it must run before locks are taken.
 */
using System.Collections.Generic;
using Game.Manager;
using UnityEngine;

public class FishManager : MonoBehaviour
{
	/// <summary>
	/// Keyed by fish id; addFish refuses a duplicate and keeps the first registration.
	/// </summary>
	Dictionary<string,FishControl> AllFishList = new Dictionary<string,FishControl> ();
	/// <summary>
	/// Maps user id to locked fish id; several users may lock the same fish.
	/// </summary>
	Dictionary<string,string> LockFishList = new Dictionary<string, string> ();
	FishManagerOnLockFishRemoved _newLockFish;
	/// <summary>
	/// Snapshot of LockFishList values, rebuilt whenever a lock is set or removed; isFishLocked reads
	/// only this snapshot.
	/// </summary>
	string[] nowLockFishIdList;
	Dictionary<string, FishDeadInfo> fishDeadInfoes;
	// Use this for initialization
	void Start ()
	{
		GameCenter.RegistFishManager(this);
		fishDeadInfoes = new Dictionary<string, FishDeadInfo> ();
		// Keyed by fishId from the game data and later looked up by the fish's type id; a
		// duplicate fishId makes Dictionary.Add throw.
		foreach(FishDeadInfo di in GameCenter.GD.fishDeadInfoes)
		{
			fishDeadInfoes.Add(di.fishId,di);
		}
	}

	void Update ()
	{
	
	}

	public void OnInit(FishManagerOnLockFishRemoved newLockFish){
		_newLockFish = newLockFish;

		nowLockFishIdList = new string[]{};
	}

	void addFish(string key, FishControl fish){
		if (AllFishList.ContainsKey (key)) {
			Debug.LogWarning("[Fish Manager] Already Has FishId in List!");
			return;
		}
		AllFishList.Add (key, fish);
	}
	void removeFish(string key){
		FishControl fish = getFish (key);
		if (fish != null) {
			// The fish goes back to the pool before its entry is removed; an unknown key only logs
			// a warning.
			GameCenter.PutIntoPool(SystemPoolType.FishPool ,fish.transform);
			AllFishList.Remove(key);
		} else {
			Debug.LogWarning("[Fish Manager] Try to Remove an UnRegisted Fish!");
		}
	}

	/// <summary>
	/// Drops every user lock on this fish. Keys are collected first because removing from a
	/// Dictionary while enumerating it throws.
	/// </summary>
	void onFishLostLock(string fishId){

		if(isFishLocked (fishId)){
			List<string> removeLockKeys = new List<string>();
			foreach(KeyValuePair<string,string> kp in LockFishList)
			{
				string key = kp.Key;
				string id = kp.Value;
				if(id == fishId){
					removeLockKeys.Add(key);
				}
			}
			if(removeLockKeys.Count>0){
				foreach(string key in removeLockKeys){
					LockFishList.Remove(key);
				}
				nowLockFishIdList = getLockFishList ();
			}
		}
	}

	/// <summary>
	/// Auto-lock for the current user: does nothing if they already hold a lock, otherwise takes
	/// the highest-weight lockable fish and reports it.
	/// </summary>
	public void GetNextLockFish(){
		if (LockFishList.ContainsKey (GameCenter.NowUser.userId)) {
			return;
		}
		FishControl fish = getNextLockFish ();
		if (fish != null) {
			lockFish (GameCenter.NowUser.userId, fish.id);
			_newLockFish (fish.id);
		}
	}
	/// <summary>
	/// Moves the current user to the best lockable fish other than the one they hold, so with two
	/// candidates repeated calls alternate between them; with no other candidate the lock is kept.
	/// </summary>
	public void GetNewLockFish(){
		string lockfishId = null;
		if (LockFishList.ContainsKey (GameCenter.NowUser.userId)) {
			lockfishId = LockFishList[GameCenter.NowUser.userId];
		}
		FishControl fish = getNextLockFish (lockfishId);
		if (fish != null) {
			lockFish (GameCenter.NowUser.userId, fish.id);
			_newLockFish (fish.id);
		}
	}

	public void OnUserLeft(string userId){
		if (LockFishList.ContainsKey (userId)) {
			LockFishList.Remove(userId);
			nowLockFishIdList = getLockFishList ();
		}
	}

	/// <summary>
	/// Returns the first match in dictionary order. The default filter "NULL" excludes only a fish
	/// whose id equals that string.
	/// </summary>
	public FishControl GetTargetFish(FishSizeType sizeType = FishSizeType.Large, string filterFishId = "NULL"){
		FishControl retfish = null;
		foreach(KeyValuePair<string,FishControl> kp in AllFishList)
		{
			FishControl fish = kp.Value;
			if(fish.fishInfo.size == sizeType && fish.id != filterFishId && fish.isInScreen() && !fish.isDeadFish)
			{
				retfish = fish;
				break;
			}
		}
		return retfish;
	}

	/// <summary>
	/// A hit kills when a uniform roll in [0,1] is at or below the type's deadRate: deadRate 0.2
	/// and a roll of 0.15 kill, giving the coin ratio and, by itemSign, diamonds or one tool item.
	/// Golden and GoldenLock fish return false before the roll, and an unregistered id returns
	/// false with zeroed outputs.
	/// </summary>
	public bool IsFishDead(string fishId, out int coinRatio, out int diamond, out IdWithCount[] items){
		coinRatio = 0;
		diamond = 0;
		items = new IdWithCount[]{};
		bool isDead = false;
		FishControl fish = getFish(fishId);
		if(fish != null){
			if(fish.itemSign==(int)DropItemSign.Golden || fish.itemSign == (int)DropItemSign.GoldenLock)
				return isDead;

			// The Dictionary indexer throws KeyNotFoundException when the fish's type has no dead
			// info entry.
			FishDeadInfo fdi = fishDeadInfoes [fish.fishInfo.id];
			float rate = UnityEngine.Random.Range (0f, 1f);
			if (rate <= fdi.deadRate) {
				isDead = true;
				coinRatio = fdi.GetCoinRatio();
				switch (fish.itemSign) {
				case (int)DropItemSign.Diamond:
					diamond = fdi.diamondCount;
					break;
				case (int)DropItemSign.FreezeTool:
					items = new IdWithCount[]{new IdWithCount("TOOLSLOCK",1)};
					break;
				case (int)DropItemSign.AutoTool:
					items = new IdWithCount[]{new IdWithCount("TOOLSAUTO",1)};
					break;
				case (int)DropItemSign.BombTool:
					items = new IdWithCount[]{new IdWithCount("TOOLSRAGE",1)};
					break;
				case (int)DropItemSign.Golden:
					isDead = false;
					break;
				case (int)DropItemSign.GoldenLock:
					isDead = false;
					break;
				default:
					break;
				}

			}
		}

		return isDead;
	}

	/// <summary>
	/// Picks the lockable, on-screen, live fish with the highest lockWeight; on a tie the earlier
	/// one stays, and a weight of 0 or less is never chosen.
	/// </summary>
	FishControl getNextLockFish(){
		FishControl fish = null;
		int lockWeight = 0;
		foreach(KeyValuePair<string,FishControl> kp in AllFishList)
		{
			FishControl f = kp.Value;
			if(f.canLock && f .isInScreen() && !f.isDeadFish && f.lockWeight > lockWeight){
				fish = f;
				lockWeight = f.lockWeight;
			}
		}
		
		return fish;
	}

	/// <summary>
	/// Same rule as the overload above, but it also skips the fish whose id is fishId.
	/// </summary>
	FishControl getNextLockFish(string fishId){
		FishControl fish = null;
		int lockWeight = 0;
		foreach(KeyValuePair<string,FishControl> kp in AllFishList)
		{
			FishControl f = kp.Value;
			if(f.canLock && f.isInScreen() && !f.isDeadFish && f.id != fishId && f.lockWeight > lockWeight){
				fish = f;
				lockWeight = f.lockWeight;
			}
		}

		return fish;
	}

	/// <summary>
	/// For the main user with no lock, this picks a new target, reports it (null when there is
	/// none) and records it; any other user without a lock gets null.
	/// </summary>
	public FishControl GetUserLockFish(string userId, bool isMainUser = false){
		FishControl fish = null;
		if (LockFishList.ContainsKey (userId)) {
			fish = getFish(LockFishList[userId]);
		} else if (isMainUser) {
			fish = getNextLockFish (); //找到下一個
			_newLockFish (fish != null ? fish.id : null); //通知系統
			lockFish(userId, fish!=null ? fish.id : null); //更換資料
		}
		return fish;
	}
		
	public FishControl LockFish(string userId, string fishId){
		return lockFish (userId, fishId);
	}
	/// <summary>
	/// A null or unregistered fishId clears the user's lock, and a valid one replaces or adds it;
	/// the snapshot is rebuilt in every case.
	/// </summary>
	FishControl lockFish(string userId, string fishId){
		FishControl fish = fishId == null? null : getFish (fishId);
		if (LockFishList.ContainsKey (userId)) {
			if(fish!=null){
				LockFishList[userId] = fishId;
			}else{
				LockFishList.Remove(userId);
			}
		} else if (fish != null) {
			LockFishList.Add (userId, fishId);
		}
		nowLockFishIdList = getLockFishList ();
		return fish;
	}

	bool isFishLocked(string fishId){
		return Zalretec.Base.GetArrayIndex(nowLockFishIdList, fishId) >= 0;
	}

	string[] getLockFishList(){
		string[] locks = new string[LockFishList.Count];
		int i =0;
		foreach (string id in LockFishList.Values) {
			locks[i] = id;
			i++;
		}
		return locks;
	}
	FishControl getFish(string key){
		FishControl fish = null;
		if (AllFishList.ContainsKey (key)) {
			fish = AllFishList[key];
		}
		return fish;
	}
	public FishControl GetFish(string key){
		return getFish (key);
	}

	/// <summary>
	/// Plays the death effects at the fish's position and ignores unknown ids; large fish also get
	/// the death particle.
	/// </summary>
	public void KillFish(AnimationManager ani, int registIndex, string fishId, int coin, int diamond, IdWithCount[] items = null){
		FishControl fish = getFish (fishId);
		if(fish != null){
			fish.OnDead();
			ani.ShowCoin(registIndex, fish.transform.position, coin, fish.fishType);
			if(diamond > 0)
				ani.ShowDiamond(registIndex, fish.transform.position, diamond);
			if(items != null && items.Length>0)
			{
				foreach(IdWithCount item in items){
					// The second position passed is the fish's dropItem, or the fish itself when it
					// has none.
					ani.ShowItem(registIndex, fish.transform.position, item.id,fish.dropItem != null ? fish.dropItem.transform.position : fish.transform.position);
				}
			}
			if(fish.fishInfo.size == FishSizeType.Large)
				ani.PlayFishDeadParticle(fish.transform.position);
		}
	}

	/// <summary>
	/// Torpedo kills show no diamonds or items, but the coin effect still plays with 0 coins.
	/// </summary>
	public void KillTorpedoFishes(AnimationManager ani, int registIndex, string[] fishIdList){
		foreach(string fishId in fishIdList){
			KillFish (ani, registIndex, fishId, 0, 0, null);
		}
	}

	/// <summary>
	/// Creates the fish.
	/// </summary>
	/// <param name="fishType">Fish type. the fish type will refer to FishInfo data</param>
	/// <param name="pathId">Path identifier. this will decide the fish path id.</param>
	/// <param name="pathIndex">Path index. this will decide which path in id should be use</param>
	private void CreateFish(string fishId, string fishType, string pathId, int pathIndex, int sign){
		// The pooled transform must carry a FishControl; GetPath also outputs a time value that
		// OnInit receives with the path.
		Transform fish = GameCenter.GetFromtoPool (SystemPoolType.FishPool, fishType);

		float time = 0f;
		SWS.PathManager pm = GameCenter.PATH.GetPath(pathId, out time, pathIndex);
		
		FishControl fishControl = fish.gameObject.GetComponent<FishControl>();

		FishInfo fishInfo = GameCenter.GD.GetFishInfo (fishType);

		fishControl.OnInit (fishId, pm, time, fishInfo.speed, fishInfo, sign, removeFish, onFishLostLock, GameCenter.IsInScreen, isFishLocked);

		addFish (fishId, fishControl);
	}

	/// <summary>
	/// ids and signList run in parallel: fish i takes ids[i], path index i and the integer parsed
	/// from signList[i]; int.Parse throws on a non-numeric sign.
	/// </summary>
	public void CreateFish(string fishType, string pathId, string[] ids, string[] signList){
		for(int i=0;i<ids.Length;i++){
			CreateFish(ids[i], fishType, pathId, i, int.Parse(signList[i]));
		}
	}

	/// <summary>
	/// Creates a fish without a path and hands the caller's removal callback to OnInit alongside
	/// this manager's own callbacks.
	/// </summary>
	public Transform CreateFish(string fishId, string fishType, int itemSign, FishOnRemoveDelegate _remove){
		Transform fish = GameCenter.GetFromtoPool (SystemPoolType.FishPool, fishType);
		
		FishControl fishControl = fish.gameObject.GetComponent<FishControl>();

		FishInfo fishInfo = GameCenter.GD.GetFishInfo (fishType);

		fishControl.OnInit (fishId, fishInfo, itemSign, removeFish, onFishLostLock, GameCenter.IsInScreen, isFishLocked, _remove);
		
		addFish (fishId, fishControl);

		return fish;
	}

	/// <summary>
	/// The net is a square of half-width netSize around centerPos, tested in X and Y only. The hit
	/// fish is listed first and skipped in the loop, and dead or off-screen fish are not filtered
	/// out.
	/// </summary>
	public FishControl[] GetFishInNet(Vector3 centerPos, float netSize, FishControl hittedFish = null){
		List<FishControl> fishRetList = new List<FishControl> ();
		if (hittedFish != null) {
			fishRetList.Add(hittedFish);
		}
		foreach(KeyValuePair<string,FishControl> kp in AllFishList)
		{
			FishControl fish = kp.Value;
			if(hittedFish != null && hittedFish.id == fish.id){
				continue;
			}
			Vector3 pos = fish.transform.position;
			if(pos.x >= centerPos.x-netSize && pos.x <= centerPos.x+netSize && pos.y >= centerPos.y-netSize && pos.y <= centerPos.y+netSize)
			{
				fishRetList.Add(fish);
			}
		}
		return fishRetList.ToArray ();
	}

	public string[] GetAllAliveFish(){
		List<string> retIds = new List<string> ();
		foreach(KeyValuePair<string,FishControl> kp in AllFishList)
		{
			FishControl fish = kp.Value;
			retIds.Add(fish.id);
		}
		return retIds.ToArray ();
	}

	public void SpeedUpAllFish(){
		foreach(KeyValuePair<string,FishControl> kp in AllFishList)
		{
			FishControl fish = kp.Value;
			// Passes a fixed 80 to each fish's OnSpeedUp.
			fish.OnSpeedUp (80);
		}
	}
}
