/*
 * Keeps at most one LocalAuthInfo per auth type and converts the set to and from JSON whose root
 * holds a single list array. GetString produces the same form that Init reads back.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StorageUserAuth
{
	public Dictionary<int, LocalAuthInfo> localAuthInfoList;

	public StorageUserAuth()
	{
		localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
	}



	/// <summary>
	/// A null json leaves the existing entries alone; entries that repeat an authType overwrite
	/// earlier ones, so the last one wins.
	/// </summary>
	public void Init(string json = null)
	{
		if( json != null ){
			LocalAuthInfoList list = JsonUtility.FromJson<LocalAuthInfoList>(json);
			if( list.list.Length > 0 ){
				foreach( LocalAuthInfo info in list.list ){
					AddAuthInfo(info);
					Debug.Log("[LOCALAUTH] Add Local Auth Info : "+ (LoginPlatType)info.authType);
				}
			}
		}
	}


	public bool IsHaveAuth(int type)
	{
		return (localAuthInfoList == null)? false : localAuthInfoList.ContainsKey(type);
	}


	public void AddAuthInfo(LocalAuthInfo info)
	{
		if( localAuthInfoList == null ){
			localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
		}

		if( IsHaveAuth( info.authType ) )
		{
			localAuthInfoList[ info.authType ] = info;
		}else{
			localAuthInfoList.Add(info.authType, info);
		}
	}


	/// <summary>
	/// An absent type returns a new default LocalAuthInfo rather than null.
	/// </summary>
	public LocalAuthInfo GetAuthInfo(int type)
	{
		if( IsHaveAuth(type) ){
			return localAuthInfoList[type];
		}else{
			return new LocalAuthInfo();
		}
	}


	public void RemoveAuthInfo(int type)
	{
		if( IsHaveAuth(type) ){
			localAuthInfoList.Remove(type);
		}
	}


	public void RemoveAll()
	{
		localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
	}


	public string GetString()
	{
		// JsonUtility does not serialize Dictionary, so the values are copied into a
		// LocalAuthInfoList array; with no entries, the fixed empty-list JSON is returned.
		if( localAuthInfoList == null || localAuthInfoList.Count == 0 )
		{
			return "{\"list\":[]}";
		}else{
			List<LocalAuthInfo> infos = new List<LocalAuthInfo>();
			foreach( KeyValuePair<int, LocalAuthInfo> entry in localAuthInfoList )
			{
				infos.Add(entry.Value);
			}
			LocalAuthInfoList list = new LocalAuthInfoList();
			list.list = infos.ToArray();

			return JsonUtility.ToJson(list);
		}
	}
}
