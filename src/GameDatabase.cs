/*
 * Holds the game's configuration tables as a ScriptableObject asset and answers lookups on them by
 * id, index, type or gun value. Every lookup is a linear scan. On a miss a method returns a new
 * default record, the first list entry, null or -1, depending on the method, and some keep the
 * first match while others keep the last. A few lookups chain, such as battery id and gun value to
 * weapon id to WeaponInfo. Several Set methods replace the PvP, lottery, weapon-upgrade and level
 * tables from JSON strings at run time, and SetPvpInfo also writes required gun values into the
 * matching scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameDatabase : ScriptableObject
{
    public List<MovingBackgroundInfo> movingBackgroundInfos;

    public List<PathInfo> pathInfoes;

    public List<FishInfo> fishInfoes;

    public List<SceneInfo> sceneInfoes;

    public List<WeaponInfo> weaponInfoes;

    public List<TorpedoInfo> torpedoInfos;

    /// <summary>
    /// Display values per fish id. GetCoinCount, GetCoinSize and GetScoreSize take the first entry
    /// whose id matches and answer -1 for a fish not listed here.
    /// </summary>
    public List<FishShowInfo> fishShowInfos;

    /// <summary>
    /// Pairs of id and text. GetDropItemAvatar returns the text of the first pair with a matching
    /// id, or null.
    /// </summary>
    public List<IdWithDesc> dropItemAvatar;

    public List<IdWithDesc> userItemIcon;

    public List<LotteryInfo> lotteryInfoes;

    public List<ItemInfo> itemInfoes;

    public List<VIPInfo> vipInfoes;

    public string[] lobbyBackgroundList;

    /// <summary>
    /// Order matters here. GetWeaponUpgradeInfoList cuts a five-entry window by list position and
    /// needs at least five entries, and GetWeaponGunValueList returns the needGunValue values in
    /// this order. SetBatteryUpgradeInfo replaces the whole list.
    /// </summary>
    public List<WeaponUpgradeInfo> weaponUpgradeInfoes;

    public List<PvpSignUpInfo> pvpSignUpInfoes;

    public List<PvpGameInfo> pvpGameInfoes;

    /// <summary>
    /// Read through GetFishItemSign with a one-based number, so sign 1 is element 0.
    /// </summary>
    public List<Sprite> fishItemSignIconList;

    public List<TopRewardInfo> topBoardRewardInfoes;

    /// <summary>
    /// Entry 0 is the fallback for both GetBatteryInfo overloads, so those lookups need the list to
    /// hold at least one entry.
    /// </summary>
    public List<BatteryInfo> batteryInfoes;

    public List<FishDeadInfo> fishDeadInfoes;

    /// <summary>
    /// Replaced by SetUserLevelInfo. GetLevelMaxExp falls back to entry 0 when no level matches.
    /// </summary>
    public List<LevelUpgradeInfo> levelUpgradeInfoes;

    public List<MartItemInfo> martItemInfoes;

    public string[] martItemList;

    /// <summary>
    /// Scans the whole list without stopping, so with duplicate ids the last match wins. An unknown
    /// id yields a new, default MovingBackgroundInfo rather than null.
    /// </summary>
    public MovingBackgroundInfo GetBackgroundInfo(string id)
    {
        MovingBackgroundInfo _backgroundInfo = new MovingBackgroundInfo();
        foreach(MovingBackgroundInfo backgroundInfo in movingBackgroundInfos)
        {
            if(backgroundInfo.id == id)
            {
                _backgroundInfo = backgroundInfo;
            }
        }
        return _backgroundInfo;
    }

    /// <summary>
    /// Copies the ids in list order into an array of the same length. Duplicates and null ids are
    /// kept as they are.
    /// </summary>
    public string[] GetBackgroundInfoIdList()
    {
        string[] backgroundIdList = new string[movingBackgroundInfos.Count];
        int index = 0;
        foreach(MovingBackgroundInfo backgroundInfo in movingBackgroundInfos)
        {
            backgroundIdList[index] = backgroundInfo.id;
            index++;
        }
        
        return backgroundIdList;
    }

    /// <summary>
    /// Same scan as GetBackgroundInfo: the last matching id wins, and a miss returns a new default
    /// PathInfo.
    /// </summary>
    public PathInfo GetPathInfo(string id)
    {
        PathInfo _pathInfo = new PathInfo();
        foreach(PathInfo pathInfo in pathInfoes)
        {
            if(pathInfo.id == id)
            {
                _pathInfo = pathInfo;
            }
        }
        return _pathInfo;
    }

    public string[] GetPathInfoIdList()
    {
        string[] pathIdList = new string[pathInfoes.Count];
        int index = 0;
        foreach(PathInfo pathInfo in pathInfoes)
        {
            pathIdList[index] = pathInfo.id;
            index++;
        }
        
        return pathIdList;
    }

    /// <summary>
    /// The last matching id wins. A miss returns a new FishInfo, which GetFishPrefab tells apart by
    /// its null id.
    /// </summary>
    public FishInfo GetFishInfo(string id)
    {
        FishInfo _fishInfo = new FishInfo();
        foreach(FishInfo fishInfo in fishInfoes)
        {
            if(fishInfo.id == id)
            {
                _fishInfo = fishInfo;
            }
        }
        return _fishInfo;
    }

    public string[] GetFishInfoIdList()
    {
        string[] fishIdList = new string[fishInfoes.Count];
        int index = 0;
        foreach(FishInfo fishInfo in fishInfoes)
        {
            fishIdList[index] = fishInfo.id;
            index++;
        }
        
        return fishIdList;
    }


    public GameObject GetFishPrefab(string id)
    {
        FishInfo _fishInfo = GetFishInfo(id);
        // A record whose id is null is taken as the default one from a failed lookup, so no prefab
        // is returned for it.
        if(_fishInfo.id != null)
        {
            return _fishInfo.prefab;
        }
        else
        {
            return null;
        }
    }

    public SceneInfo GetSceneInfo(string id)
    {
        SceneInfo _sceneInfo = new SceneInfo();
        foreach(SceneInfo sceneInfo in sceneInfoes)
        {
            if(sceneInfo.id == id)
            {
                _sceneInfo = sceneInfo;
            }
        }
        return _sceneInfo;
    }

    /// <summary>
    /// Matches on scene type instead of id and keeps the last scene of that type. SetPvpInfo uses
    /// it to fetch the scene it then updates.
    /// </summary>
    public SceneInfo GetSceneInfo (SceneDetailType type)
    {
        SceneInfo _sceneInfo = new SceneInfo();
        foreach(SceneInfo sceneInfo in sceneInfoes)
        {
            if(sceneInfo.type == type)
            {
                _sceneInfo = sceneInfo;
            }
        }
        return _sceneInfo;
    }

    public string[] GetSceneInfoIdList()
    {
        string[] sceneIdList = new string[sceneInfoes.Count];
        int index = 0;
        foreach(SceneInfo sceneInfo in sceneInfoes)
        {
            sceneIdList[index] = sceneInfo.id;
            index++;
        }
        
        return sceneIdList;
    }

    /// <summary>
    /// Stops at the first matching id and falls back to entry 0 for an unknown id, so the result
    /// comes from the list whenever the list is not empty. An empty list throws on the index.
    /// </summary>
    public BatteryInfo GetBatteryInfo(string id)
    {
        BatteryInfo _batteryInfo = batteryInfoes[0];
        foreach(BatteryInfo batteryInfo in batteryInfoes)
        {
            if(batteryInfo.id == id)
            {
                _batteryInfo = batteryInfo;
                break;
            }
        }
        return _batteryInfo;
    }

    /// <summary>
    /// Matches the record's own index field, not its position in the list. The first match wins and
    /// entry 0 is the fallback.
    /// </summary>
    public BatteryInfo GetBatteryInfo(int index)
    {
        BatteryInfo _batteryInfo = batteryInfoes[0];
        foreach(BatteryInfo batteryInfo in batteryInfoes)
        {
            if(batteryInfo.index == index)
            {
                _batteryInfo = batteryInfo;
                break;
            }
        }
        return _batteryInfo;
    }

    /// <summary>
    /// Gives entry 0 as the default weapon.
    /// </summary>
    public WeaponInfo GetWeaponInfo()
    {
        return weaponInfoes[0];
    }

    public WeaponInfo GetWeaponInfo(string id)
    {
        WeaponInfo _weaponInfo = weaponInfoes[0];
        foreach(WeaponInfo weaponInfo in weaponInfoes)
        {
            if(weaponInfo.id == id)
            {
                _weaponInfo = weaponInfo;
                break;
            }
        }
        return _weaponInfo;
    }

    /// <summary>
    /// Resolves in two steps: the battery id gives a BatteryInfo (entry 0 if unknown), and the
    /// battery's weapon id for this gun value gives the WeaponInfo.
    /// </summary>
    public WeaponInfo GetWeaponInfo(string batteryId, int gunValue)
    {
        return GetWeaponInfo(GetBatteryInfo(batteryId), gunValue);
    }

    /// <summary>
    /// GetWeaponInfo(string) falls back to weapon entry 0 when the id from the battery is not in
    /// weaponInfoes, so the result comes from the list whenever the list is not empty.
    /// </summary>
    public WeaponInfo GetWeaponInfo(BatteryInfo batteryInfo, int gunValue)
    {
        return GetWeaponInfo(batteryInfo.GetWeaponInfoId(gunValue));
    }

    /// <summary>
    /// Returns the first match by type, or null when no torpedo of that type is listed, so callers
    /// must check for null.
    /// </summary>
    public TorpedoInfo GetTorpedoInfo(TorpedoType type)
    {
        foreach (TorpedoInfo info in torpedoInfos)
        {
            if(info.type == type)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan as GetTorpedoInfo but returns only the prefab transform, or null on a miss.
    /// </summary>
    public Transform GetTorpedoPrefab(TorpedoType type)
    {
        foreach (TorpedoInfo info in torpedoInfos)
        {
            if(info.type == type)
            {
                return info.prefab;
            }
        }
        return null;
    }

    /// <summary>
    /// The first entry with this fish id wins. -1 marks a fish with no display entry.
    /// </summary>
    public int GetCoinCount(string fishID)
    {
        foreach(FishShowInfo info in fishShowInfos)
        {
            if(fishID == info.id)
            {
                return info.coinCount;
            }
        }

        return -1;
    }

    public float GetCoinSize(string fishID)
    {
        foreach(FishShowInfo info in fishShowInfos)
        {
            if(fishID == info.id)
            {
                return info.coinSize;
            }
        }
        
        return -1f;
    }

    public float GetScoreSize(string fishID)
    {
        foreach(FishShowInfo info in fishShowInfos)
        {
            if(fishID == info.id)
            {
                return info.scoreSize;
            }
        }
        
        return -1f;
    }

    /// <summary>
    /// Looks for the upgrade entry whose needGunValue equals the current value and keeps the last
    /// such entry. With an entry needing 10 and resulting in 20, passing 10 gives 20. A value that
    /// no entry needs gives -1.
    /// </summary>
    public int GetNextWeaponUpgradeGunValue(int nowGunValue)
    {
        int nextGunValue = -1;

        foreach(WeaponUpgradeInfo info in weaponUpgradeInfoes)
        {
            if(info.needGunValue == nowGunValue)
            {
                nextGunValue = info.resultGunValue;
            }
        }

        return nextGunValue;
    }

    /// <summary>
    /// Same match as GetNextWeaponUpgradeGunValue, returning the diamond cost instead, or -1 when
    /// the current gun value has no upgrade entry.
    /// </summary>
    public int GetNextWeaponUpgradeCost(int nowGunValue)
    {
        int nextNeedDiamond = -1;
        
        foreach(WeaponUpgradeInfo info in weaponUpgradeInfoes)
        {
            if(info.needGunValue == nowGunValue)
            {
                nextNeedDiamond = info.needDiamond;
            }
        }
        
        return nextNeedDiamond;
    }

    /// <summary>
    /// Returns five consecutive upgrade entries around the current gun value, and through
    /// targetIndex the position of the current entry within those five. The window slides so it
    /// never runs past either end of the list, which therefore must hold at least five entries.
    /// </summary>
    public WeaponUpgradeInfo[] GetWeaponUpgradeInfoList(int nowGunValue, out int targetIndex)
    {
        List<WeaponUpgradeInfo> _weaponUpgradeInfoList = new List<WeaponUpgradeInfo>();
        // The search runs over needGunValue strings built in the same order as
        // weaponUpgradeInfoes, so the index found is also a position in that list.
        int index = Zalretec.Base.GetArrayIndex(getWeaponUpgradeNeedList (), nowGunValue.ToString ());

        // A negative index is taken as no entry for this gun value. The last five entries are
        // shown and targetIndex stays negative, so nothing in the window is marked.
        if(index < 0)
        {
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 5]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 4]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 3]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 2]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 1]);
            targetIndex = index;
        }
        else if(index <= 2)
        {
            // Near the start the window is pinned to entries 0 to 4, so the current entry sits at
            // its own index: index 1 gives targetIndex 1.
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[0]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[1]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[2]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[3]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[4]);
            targetIndex = index;
        }
        else if(index >= (weaponUpgradeInfoes.Count - 3))
        {
            // Near the end the window is pinned to the last five entries, and targetIndex shifts
            // to match. With 10 entries and index 8, the window is entries 5 to 9 and targetIndex
            // is 5 - 10 + 8 = 3, the place of entry 8 in it.
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 5]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 4]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 3]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 2]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 1]);
            targetIndex = 5 - weaponUpgradeInfoes.Count + index;
        }
        else
        {
            // In the middle the current entry is centred with two on each side, so targetIndex is
            // always 2. Index 4 gives entries 2 to 6.
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[index - 2]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[index - 1]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[index]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[index + 1]);
            _weaponUpgradeInfoList.Add(weaponUpgradeInfoes[index + 2]);
            targetIndex = 2;
        }
        
        return _weaponUpgradeInfoList.ToArray();
    }

    /// <summary>
    /// Builds one string per upgrade entry, in list order, so a position in this array is a
    /// position in weaponUpgradeInfoes.
    /// </summary>
    string[] getWeaponUpgradeNeedList()
    {
        List<string> _needGunValueList = new List<string>();
        foreach(WeaponUpgradeInfo weaponUpgradeInfo in weaponUpgradeInfoes)
        {
            _needGunValueList.Add(weaponUpgradeInfo.needGunValue.ToString ());
        }
        
        return _needGunValueList.ToArray();
    }

    /// <summary>
    /// Lists every needGunValue in table order and then appends the maximum gun value from
    /// GameSetting, so the result is one longer than the upgrade table.
    /// </summary>
    public int[] GetWeaponGunValueList()
    {
        List<int> _gunValueList = new List<int>();
        foreach(WeaponUpgradeInfo weaponUpgradeInfo in weaponUpgradeInfoes)
        {
            _gunValueList.Add(weaponUpgradeInfo.needGunValue);
        }

        // The GameSetting asset is loaded from Resources on each call.
        GameSetting gameSetting = Resources.Load ("Database/GameSetting") as GameSetting;
        _gunValueList.Add (gameSetting.GameParams.maxGunValue);
        
        return _gunValueList.ToArray();
    }




    public string GetDropItemAvatar(string id)
    {
        foreach(IdWithDesc avatar in dropItemAvatar)
        {
            if(avatar.id == id)
            {
                return avatar.desc;
            }
        }

        return null;
    }

    /// <summary>
    /// The first item with this id gives its icon. An unknown id gives null.
    /// </summary>
    public string GetItemIcon(string id)
    {
        foreach(ItemInfo itemInfo in itemInfoes)
        {
            if(itemInfo.id == id)
            {
                return itemInfo.icon;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first match. An unknown id gives a new ItemInfo instead of null.
    /// </summary>
    public ItemInfo GetItemInfo(string id)
    {
        foreach(ItemInfo itemInfo in itemInfoes)
        {
            if(itemInfo.id == id)
            {
                return itemInfo;
            }
        }

        return new ItemInfo();
    }

    /// <summary>
    /// Finds the item by id and stores the changed record back at its index, so the change stays in
    /// the list whether ItemInfo is a class or a struct. An unknown id changes nothing.
    /// </summary>
    public void SetItemInfoBuyValue(string id, int value)
    {
        int _index = getItemInfoIndex (id);
        if(_index >= 0)
        {
            ItemInfo _newItemInfo = itemInfoes[_index];
            _newItemInfo.buyValue = value;
            itemInfoes[_index] = _newItemInfo;
        }
    }

    public void SetItemInfoDesc(string id, string desc)
    {
        int _index = getItemInfoIndex (id);
        if(_index >= 0)
        {
            ItemInfo _newItemInfo = itemInfoes[_index];
            _newItemInfo.desc = desc;
            itemInfoes[_index] = _newItemInfo;
        }
    }

    /// <summary>
    /// Keeps counting past a match, so with duplicate ids the last position is returned. -1 means
    /// no item has the id.
    /// </summary>
    int getItemInfoIndex(string id)
    {
        int _index = 0, _targetIndex = -1;

        foreach(ItemInfo itemInfo in itemInfoes)
        {
            if(itemInfo.id == id)
            {
                _targetIndex = _index;
            }

            _index ++;
        }
        
        return _targetIndex;
    }

    /// <summary>
    /// Replaces the scene whose type equals scene.type, or the last one if several share it. A type
    /// not in the list is ignored.
    /// </summary>
    public void SetSceneInfo(SceneInfo scene)
    {
        int _index = getSceneInfoIndex(scene.type);
        if(_index >= 0)
        {
            sceneInfoes[_index] = scene;
        }
    }

    /// <summary>
    /// Parses the JSON with JsonUtility into a sign-up list and a game list and replaces both
    /// tables wholesale. Each sign-up entry also copies its required gun value into the scene of
    /// the same type as minGunValue.
    /// </summary>
    public void SetPvpInfo(string json)
    {
        PvpSignUpInfoList pvpSignUpInfoList = JsonUtility.FromJson<PvpSignUpInfoList>(json);
        pvpSignUpInfoes = new List<PvpSignUpInfo>();
        foreach(PvpSignUpInfo pvpSignUpInfo in pvpSignUpInfoList.signUpInfoes)
        {
            pvpSignUpInfoes.Add(pvpSignUpInfo);
            
            // The scene is fetched by type, changed, and written back through SetSceneInfo, which
            // stores it at that type's position in sceneInfoes.
            SceneInfo _sceneInfo = GetSceneInfo(pvpSignUpInfo.type);
            _sceneInfo.minGunValue = pvpSignUpInfo.requireGunValue;
            SetSceneInfo(_sceneInfo);
        }
        
        pvpGameInfoes = new List<PvpGameInfo>();
        foreach(PvpGameInfo pvpGameInfo in pvpSignUpInfoList.gameInfoes)
        {
            pvpGameInfoes.Add(pvpGameInfo);
        }
    }

    /// <summary>
    /// Replaces the lottery table with the entries parsed from the JSON.
    /// </summary>
    public void SetLotteryInfo(string json)
    {
        LotteryInfoList lotteryInfoList = JsonUtility.FromJson<LotteryInfoList>(json);
        lotteryInfoes = new List<LotteryInfo>();
        foreach(LotteryInfo lotteryInfo in lotteryInfoList.lotteryInfoes)
        {
            lotteryInfoes.Add(lotteryInfo);
        }
    }

    /// <summary>
    /// Parses the JSON into the weapon upgrade table and replaces it whole. The upgrade queries
    /// above read from this list.
    /// </summary>
    public void SetBatteryUpgradeInfo(string json)
    {
        WeaponUpgradeInfoes batteryUpgradeInfoList = JsonUtility.FromJson<WeaponUpgradeInfoes>(json);
        weaponUpgradeInfoes = new List<WeaponUpgradeInfo>();
        foreach(WeaponUpgradeInfo batteryUpgradeInfo in batteryUpgradeInfoList.weaponUpgradeInfoList)
        {
            weaponUpgradeInfoes.Add(batteryUpgradeInfo);
        }
    }

    int getSceneInfoIndex(SceneDetailType type)
    {
        int _index = 0, _targetIndex = -1;

        foreach(SceneInfo sceneInfo in sceneInfoes)
        {
            if(sceneInfo.type == type)
            {
                _targetIndex = _index;
            }
            
            _index ++;
        }
        
        return _targetIndex;
    }

    /// <summary>
    /// Matches the record's index field and keeps the last match. An unknown index gives a new
    /// LotteryInfo.
    /// </summary>
    public LotteryInfo GetLotteryInfoByIndex(int index)
    {
        LotteryInfo _lotteryInfo = new LotteryInfo();
        foreach(LotteryInfo info in lotteryInfoes)
        {
            if(info.index == index)
            {
                _lotteryInfo = info;
            }
        }
        
        return _lotteryInfo;
    }
    
    /// <summary>
    /// For a positive prize, finds the lottery entry the prize has passed and then moves up to the
    /// entry with the next index, as long as that index is below 6. A prize of zero or less returns
    /// a new LotteryInfo with poolSize 0.
    /// </summary>
    public LotteryInfo GetMaxLotteryInfoByUserPrize(int prize)
    {
        LotteryInfo _lotteryInfo = new LotteryInfo();
        _lotteryInfo.poolSize = 0;

        if(prize > 0)
        {
            foreach(LotteryInfo info in lotteryInfoes)
            {
                // Keeps the last entry in list order whose pool size is below the prize. With
                // pools 100, 500 and 1000 at indexes 1 to 3 and a prize of 600, entry 2 is kept,
                // and the step below moves to entry 3.
                if(prize > info.poolSize)
                {
                    _lotteryInfo = info;
                }
            }

            // Entries at index 6 or above are returned as found. Lower ones are swapped for the
            // entry at the next index through GetLotteryInfoByIndex.
            if (_lotteryInfo.index < 6)
            {
                _lotteryInfo = GetLotteryInfoByIndex(_lotteryInfo.index + 1);
            }
        }

        return _lotteryInfo;  
    }

    /// <summary>
    /// The last entry with the matching index wins. An unknown index gives a new VIPInfo.
    /// </summary>
    public VIPInfo GetVipInfo(int index)
    {
        VIPInfo _vipInfo = new VIPInfo();
        foreach(VIPInfo info in vipInfoes)
        {
            if(info.index == index)
            {
                _vipInfo = info;
            }
        }
        
        return _vipInfo;
    }

    /// <summary>
    /// The three GetPvpSignUpInfo overloads match on index, id or scene type. Each scans the full
    /// list, so the last match wins, and a miss gives a new PvpSignUpInfo.
    /// </summary>
    public PvpSignUpInfo GetPvpSignUpInfo(int index)
    {
        PvpSignUpInfo _pvpSignUpInfo = new PvpSignUpInfo();
        foreach(PvpSignUpInfo info in pvpSignUpInfoes)
        {
            if(info.index == index)
            {
                _pvpSignUpInfo = info;
            }
        }
        
        return _pvpSignUpInfo;
    }

    public PvpSignUpInfo GetPvpSignUpInfo(string id)
    {
        PvpSignUpInfo _pvpSignUpInfo = new PvpSignUpInfo();
        foreach(PvpSignUpInfo info in pvpSignUpInfoes)
        {
            if(info.id == id)
            {
                _pvpSignUpInfo = info;
            }
        }
        
        return _pvpSignUpInfo;
    }
    
    public PvpSignUpInfo GetPvpSignUpInfo(SceneDetailType type)
    {
        PvpSignUpInfo _pvpSignUpInfo = new PvpSignUpInfo();
        foreach(PvpSignUpInfo info in pvpSignUpInfoes)
        {
            if(info.type == type)
            {
                _pvpSignUpInfo = info;
            }
        }
        
        return _pvpSignUpInfo;
    }
    
    /// <summary>
    /// The last matching id wins, with entry 0 as the fallback for an unknown id.
    /// </summary>
    public PvpGameInfo GetPvpGameInfo(string id)
    {
        PvpGameInfo _pvpGameInfo = pvpGameInfoes[0];
        foreach(PvpGameInfo info in pvpGameInfoes)
        {
            if(info.id == id)
            {
                _pvpGameInfo = info;
            }
        }
        
        return _pvpGameInfo;
    }

    /// <summary>
    /// The sign number is one-based: 1 reads element 0, and 0 or a number past the list's count
    /// throws.
    /// </summary>
    public Sprite GetFishItemSign(int index)
    {
        return fishItemSignIconList[index - 1];
    }

    /// <summary>
    /// Stops at the first entry for the fish. A fish with no entry gets a new FishDeadInfo.
    /// </summary>
    public FishDeadInfo GetFishDeadInfo(string fishID)
    {
        FishDeadInfo _fishDeadInfo = new FishDeadInfo();
        foreach(FishDeadInfo _info in fishDeadInfoes)
        {
            if(_info.fishId == fishID)
            {
                _fishDeadInfo = _info;
                break;
            }
        }
        
        return _fishDeadInfo;
    }

    public TopRewardInfo GetTopBoardRewardInfo(TopBoardDayType type)
    {        
        return topBoardRewardInfoes[0];
    }
    
    /// <summary>
    /// The first matching id wins. Entry 0 is the fallback for an unknown id.
    /// </summary>
    public MartItemInfo GetMartItemInfo(string id)
    {
        MartItemInfo _martItemInfo = martItemInfoes[0];
        foreach(MartItemInfo info in martItemInfoes)
        {
            if(info.id == id)
            {
                _martItemInfo = info;
                break;
            }
        }
        return _martItemInfo;
    }

    /// <summary>
    /// Matches the record's index field, not its list position. Entry 0 is the fallback.
    /// </summary>
    public MartItemInfo GetMartItemInfo(int index)
    {
        MartItemInfo _martItemInfo = martItemInfoes[0];
        foreach(MartItemInfo info in martItemInfoes)
        {
            if(info.index == index)
            {
                _martItemInfo = info;
                break;
            }
        }
        return _martItemInfo;
    }

    /// <summary>
    /// Maps torpedo level N to item id TORPEDO_(N+1), so Level3 gives "TORPEDO_4". Any other type
    /// gives "TORPEDO_1". GetItemTorpedoType is the inverse.
    /// </summary>
    public string GetTorpedoItemId(TorpedoType type)
    {
        string id = "TORPEDO_1";
        switch(type)
        {
            case TorpedoType.Level0:
            id = "TORPEDO_1";
            break;
            case TorpedoType.Level1:
            id = "TORPEDO_2";
            break;
            case TorpedoType.Level2:
            id = "TORPEDO_3";
            break;
            case TorpedoType.Level3:
            id = "TORPEDO_4";
            break;
            case TorpedoType.Level4:
            id = "TORPEDO_5";
            break;
            case TorpedoType.Level5:
            id = "TORPEDO_6";
            break;
            default:
            break;
        }

        return id;
    }

    /// <summary>
    /// Works as the inverse of GetTorpedoItemId: "TORPEDO_4" gives Level3, and any unknown id gives
    /// Level0.
    /// </summary>
    public TorpedoType GetItemTorpedoType(string itemId)
    {
        TorpedoType torpedoType = TorpedoType.Level0;
        switch(itemId)
        {
            case "TORPEDO_1":
            torpedoType = TorpedoType.Level0;
            break;
            case "TORPEDO_2":
            torpedoType = TorpedoType.Level1;
            break;
            case "TORPEDO_3":
            torpedoType = TorpedoType.Level2;
            break;
            case "TORPEDO_4":
            torpedoType = TorpedoType.Level3;
            break;
            case "TORPEDO_5":
            torpedoType = TorpedoType.Level4;
            break;
            case "TORPEDO_6":
            torpedoType = TorpedoType.Level5;
            break;
            default:
            break;
        }

        return torpedoType;
    }


    /// <returns>The level max exp.</returns>
    /// <param name="level">Level.</param>

    public long GetLevelMaxExp(int level)
    {
        // Entry 0's exp is the fallback when no entry has this level as its index. The first
        // matching entry wins.
        long _exp = levelUpgradeInfoes[0].exp;

        for(int i = 0; i < levelUpgradeInfoes.Count; i++)
        {
            if(levelUpgradeInfoes[i].index == level)
            {
                _exp = levelUpgradeInfoes[i].exp;
                break;
            }
        }
        
        return _exp;
    }

    /// <summary>
    /// Expects a JSON array of objects with index, exp and prize fields, decoded by MiniJSON into
    /// Hashtables. The prize string holds comma-separated id|count pairs, and each pair becomes an
    /// IdWithCount.
    /// </summary>
    public void SetUserLevelInfo(string json)
    {
        ArrayList _arrayList = (ArrayList) MiniJSON.jsonDecode(json);

        List<LevelUpgradeInfo> _levelUpgradeInfo = new List<LevelUpgradeInfo>();
        // An empty array leaves the current level table untouched.
        if (_arrayList.Count > 0)
        {
            foreach (object _data in _arrayList)
            {
                Hashtable _info = (Hashtable)_data;
                // Convert accepts whatever boxed numeric type the decoder produced for these
                // fields.
                int _index = System.Convert.ToInt32(_info["index"]);
                long _exp = System.Convert.ToInt64(_info["exp"]);
                string _prize = (string)_info["prize"];

                List<IdWithCount> _userlevelprize = new List<IdWithCount>(); 
                string[] _arr_prize;

                // A level without a prize (an empty or missing field) gets no items. A prize that
                // starts with a comma fails the comma check, and the whole string is then treated
                // as a single item.
                if (string.IsNullOrEmpty(_prize))
                {
                    _arr_prize = new string[0];
                }
                else if (_prize.IndexOf(",") > 0)
                {
                    _arr_prize = _prize.Split(',');
                }
                else
                {
                    _arr_prize = new string[]{_prize};
                }
                foreach(string _prizeitem in _arr_prize)
                {
                    // Each pair splits on the bar into id and count, so "A|100" gives id A with
                    // count 100. A pair without a bar has no second part and throws, as does a
                    // count that is not an integer.
                    string[] _items = _prizeitem.Split('|');
                    _userlevelprize.Add(new IdWithCount(_items[0], int.Parse(_items[1] )));
                }
                LevelUpgradeInfo _nowInfo = new LevelUpgradeInfo();
                _nowInfo.index = _index;
                _nowInfo.exp = _exp;
                _nowInfo.prize = _userlevelprize.ToArray();       

                _levelUpgradeInfo.Add(_nowInfo);
            }               
            
            // The new table replaces the old one only after every row has parsed, so a row that
            // throws leaves the previous table in place.
            levelUpgradeInfoes = _levelUpgradeInfo;

        }
    }
}
