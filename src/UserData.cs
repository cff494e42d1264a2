/*
 * Holds a player's account values, battery and weapon state, lottery counters, task flags and a
 * sorted item inventory, built from a server Hashtable. The constructor uses defaults for absent
 * keys, then picks the battery and weapon through SetBattery. The inventory is an array of
 * id-count pairs whose positions match the id list that hasItem searches. GetItem, UseItem and
 * SetItemList rebuild it through lists, and sortItemList reorders it by each item's index. A
 * filter list of ids keeps items out of SetItemList and blocks GetItem from creating new entries
 * for them.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UserData
{
	public string userId;
	public string puid;
	public string gameid;
	public string userNickname;

	public int coin;
	public int diamond;

	public int vipLevel;
	public int totalCharge;

	public int userAvatorId;
	public string userAvatorAddress;

	public int maxGunValue;
	public int nowGunValue;

	public bool rage, lockFish;
	public WeaponInfo nowWeapon;

	public int[] taskSign;
	public IdWithCount[] itemList;

	public int LotteryFishHitCount;
	public int LotteryFishHitLimit = 5;
	public int LotteryFishHitPrize;

	public bool finishFirstCharge;

	private string[] filterItemList;

	public BatteryInfo batteryInfo;
	public int batteryIndex;
	public int[] batteryArmory;

	public int level;
	public long exp;
	private long levelMaxExp;


	public UserData()
	{
	}


	public UserData(Hashtable hash)
	{
		userId = Zalretec.Base.GetHashValue(hash, "user_id", (string)null);
		puid = Zalretec.Base.GetHashValue(hash, "puid", (string)null);
		gameid = Zalretec.Base.GetHashValue(hash, "gameid", (string)null);
		userNickname = Zalretec.Base.GetHashValue(hash, "name", (string)null);
		
		coin = Zalretec.Base.GetHashValue(hash, "bullet", 0);
		diamond = Zalretec.Base.GetHashValue(hash, "diamond", 0);
		maxGunValue = Zalretec.Base.GetHashValue(hash, "maxGunValue", 1);

		LotteryFishHitCount = Zalretec.Base.GetHashValue(hash, "coin_fish_hit", 0);
		LotteryFishHitLimit = Zalretec.Base.GetHashValue(hash, "coin_fish_hit_limit", 5);
		LotteryFishHitPrize = Zalretec.Base.GetHashValue(hash, "coin_fish_prize", 0);

		vipLevel = Zalretec.Base.GetHashValue(hash, "vip", 0);
		totalCharge = Zalretec.Base.GetHashValue(hash, "sum_recharge", 0);

		userAvatorId = Zalretec.Base.GetHashValue(hash, "avatar_index", 0);
		userAvatorAddress = Zalretec.Base.GetHashValue(hash, "userAvatorAddress", (string)null);

		batteryIndex = Zalretec.Base.GetHashValue(hash, "battery_index", 0);
		// SetBattery reads nowGunValue, so it is set first and the weapon matches gun value 1.
		nowGunValue = 1;
		SetBattery(batteryIndex);

		level = Zalretec.Base.GetHashValue(hash, "level", 1);
		// exp arrives as text and is converted to a long; non-numeric text throws.
		exp = System.Convert.ToInt64(Zalretec.Base.GetHashValue(hash, "exp", "0"));

		// A comma-separated armory such as "1,3,5" becomes {1,3,5}; without a comma after the
		// first character, the whole text is one battery index.
		string armory = Zalretec.Base.GetHashValue(hash, "armory", "0");
		if( armory.IndexOf(",") > 0 ){
			string[] armories = armory.Split(',');
			batteryArmory = new int[armories.Length];
			for( int i=0; i<armories.Length; i++ ){
				batteryArmory[i] = int.Parse( armories[i] );
			}
		}else{
			batteryArmory = new int[]{ int.Parse( armory ) };
		}

		// Each character becomes one task flag and must be a digit, or int.Parse throws; a first
		// flag of 1 marks the first charge as finished.
		string sign = Zalretec.Base.GetHashValue(hash, "new_task", "000000000000000000000000000000");
		char[] c_sign = sign.ToCharArray();
		taskSign = new int[c_sign.Length];
		for( int i=0; i<c_sign.Length; i++ ){
			taskSign[i] = int.Parse( c_sign[i].ToString() );
		}

		rage = false;
		itemList = new IdWithCount[0];
		finishFirstCharge = (taskSign[0] == 1)? true : false;
	}


	public void SetBattery(int index)
	{
		batteryIndex = index;
		// Changing battery keeps nowGunValue, so the weapon is looked up for the current gun value
		// on the new battery.
		batteryInfo = GameCenter.GD.GetBatteryInfo(batteryIndex);
		nowWeapon = GameCenter.GD.GetWeaponInfo(batteryInfo, nowGunValue);
	}


	public bool IsHaveBattery(int batteryIndex)
	{
		return (Zalretec.Base.GetArrayIndex(batteryArmory, batteryIndex) >= 0);
	}


	public void AddBatteryToArmory(int batteryIndex)
	{
		// The index is appended only when it is absent, so this method adds no duplicates.
		if( !IsHaveBattery(batteryIndex) ){
			List<int> list = new List<int>();
			foreach( int id in batteryArmory ){
				list.Add(id);
			}
			list.Add(batteryIndex);
			batteryArmory = list.ToArray();
		}
	}


	public void UpdateUserLotteryData(int hit, int prize, int limit = 0)
	{
		// The default limit of 0 leaves the stored limit unchanged, while hit count and prize are
		// always replaced.
		LotteryFishHitLimit = (limit == 0)? LotteryFishHitLimit : limit;
		LotteryFishHitCount = hit;
		LotteryFishHitPrize = prize;
	}


	/// <summary>
	/// Appends without checking for duplicates; the filter only affects later SetItemList and
	/// GetItem calls.
	/// </summary>
	public void SetFilterItem(string itemId)
	{
		List<string> list = new List<string>();
		if( filterItemList == null ){
			filterItemList = new string[0];
		}
		if( filterItemList.Length > 0 ){
			foreach( string filter in filterItemList ){
				list.Add(filter);
			}
		}
		list.Add(itemId);
		filterItemList = list.ToArray();
	}
	private bool isItemInFilterList(string itemId)
	{
		if( filterItemList == null || filterItemList.Length == 0 ){
			return false;
		}
		return ( Zalretec.Base.GetArrayIndex(filterItemList, itemId) >= 0 );
	}


	public void SetItemList(ServerUserItemList serverList)
	{
		List<IdWithCount> list = new List<IdWithCount>();
		if( serverList.item_user.Length > 0 ){
			foreach( ServerUserItem si in serverList.item_user ){
				// Filtered server entries are dropped before sorting.
				if( !isItemInFilterList( si.propId ) ){
					list.Add( new IdWithCount(si.propId, si.count) );
				}
			}
		}
		itemList = list.ToArray();

		sortItemList();
	}


	public void GetItem(string id, int count = 1)
	{
		int index;
		// An existing entry's count grows even if its id was filtered later; a new id is added
		// only when it is not filtered, and the list is then re-sorted.
		if( hasItem (id, out index) )
		{
			itemList[index].count += count;

		}else if( !isItemInFilterList(id) ){
			List<IdWithCount> list = getItemListArray();
			list.Add ( new IdWithCount(id, count) );
			itemList = list.ToArray();
			sortItemList();
		}
	}
	public void GetItem(IdWithCount idw)
	{
		GetItem(idw.id, idw.count);
	}


	/// <summary>
	/// 使用道具
	/// </summary>
	/// <returns><c>true</c> 使用成功<c>false</c> 道具不足</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="count">Count.</param>
	public bool UseItem(string id, int count = 1)
	{
		bool isUsed = false;
		int index;
		// A missing item, or a count above the stock, returns false and changes nothing; an entry
		// that reaches zero is removed from the array.
		if( hasItem (id, out index) )
		{
			if( itemList[index].count >= count )
			{
				itemList[index].count -= count;

				if( itemList[index].count == 0 ){
					List<IdWithCount> list = getItemListArray();
					list.RemoveAt(index);
					itemList = list.ToArray ();
				}
				isUsed = true;
			}else{
				isUsed = false;
			}
		}

		return isUsed;
	}


	/// <summary>
	/// Sorts by each item's index from the item info lookup, then rebuilds the pairs with
	/// GetItemCount, which still reads the old array; itemList is replaced only after that.
	/// List.Sort is not stable, so items with equal index may change order.
	/// </summary>
	private void sortItemList()
	{
		if( itemList.Length > 0 )
		{
			List<ItemInfo> list = getItemInfoListArray();
			list.Sort(sortItemListByIndex);

			List<IdWithCount> sortedItems = new List<IdWithCount>();
			foreach( ItemInfo info in list ){
				sortedItems.Add( new IdWithCount(info.id, GetItemCount(info.id)) );
			}

			itemList = sortedItems.ToArray();
		}
	}
	private int sortItemListByIndex(ItemInfo A, ItemInfo B)
	{
		return A.index.CompareTo(B.index);
	}


	private bool hasItem(string id, out int index)
	{
		// The position from the id list is valid in itemList because getItemStringList keeps the
		// same order; a negative value means the id is absent.
		index = Zalretec.Base.GetArrayIndex(getItemStringList (), id);
		return ( index >= 0 );
	}
	private List<IdWithCount> getItemListArray()
	{
		List<IdWithCount> list = new List<IdWithCount>();
		// itemList must be non-null here; the Hashtable constructor sets it empty, but the
		// parameterless one does not.
		if( itemList.Length > 0 )
		{
			foreach( IdWithCount idw in itemList ){
				list.Add( idw );
			}
		}
		return list;
	}
	private List<ItemInfo> getItemInfoListArray()
	{
		List<ItemInfo> list = new List<ItemInfo>();
		if( itemList.Length > 0 )
		{
			foreach( IdWithCount idw in itemList ){
				list.Add( GameCenter.GD.GetItemInfo(idw.id) );
			}
		}
		return list;
	}


	public int GetItemCount(string id)
	{
		int index;
		if( hasItem (id, out index) ){
			return itemList[index].count;
		}
		return 0;
	}
	public int GetOneTorpedoCount(TorpedoType type)
	{
		string itemId = GameCenter.GD.GetTorpedoItemId(type);
		return GetItemCount(itemId);
	}

	public TorpedoWithCount[] GetAllTorpedoCount()
	{
		List<TorpedoWithCount> list = new List<TorpedoWithCount>();
		// Adds one entry for each TorpedoType value, with a count of zero when the user holds
		// none.
		foreach( int i in System.Enum.GetValues(typeof(TorpedoType)) )
		{
			TorpedoType ti = (TorpedoType)i;
			list.Add( new TorpedoWithCount(ti, GetOneTorpedoCount(ti) ) );
		}
		return list.ToArray();
	}
	public bool HasTorpedo()
	{
		bool hasTorpedo = false;
		foreach( int i in System.Enum.GetValues(typeof(TorpedoType)) )
		{
			TorpedoType ti = (TorpedoType)i;
			if( GetOneTorpedoCount(ti) > 0 ){
				hasTorpedo = true;
				break;
			}
		}
		return hasTorpedo;
	}


	public SkillWithCount[] GetAllSkillCount(out TorpedoWithCount[] torpedoList)
	{
		torpedoList = GetAllTorpedoCount();

		// Exactly three skills, each counted from its fixed item id; the torpedo counts come back
		// through the out parameter.
		SkillWithCount[] result = new SkillWithCount[3];
		result[0] = new SkillWithCount(SkillType.Lock, GetItemCount("TOOLSLOCK"));
		result[1] = new SkillWithCount(SkillType.Auto, GetItemCount("TOOLSAUTO"));
		result[2] = new SkillWithCount(SkillType.Rage, GetItemCount("TOOLSRAGE"));

		return result;
	}


	public void levelUp(int newLevel, long newExp)
	{
		// A newLevel of -1 keeps the current level; exp is always replaced.
		if( newLevel != -1 ){
			level = newLevel;
		}
		exp = newExp;
	}


	private string[] getItemStringList()
	{
		if( itemList.Length > 0 )
		{
			List<string> ids = new List<string>();

			foreach( IdWithCount idw in itemList ){
				ids.Add( idw.id );
			}
			return ids.ToArray();
		}
		return new string[0];
	}
}
