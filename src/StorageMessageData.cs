/*
 * Keeps Unity objects by string key for one network message type, with a got-once flag that starts
 * false.
 */
using System;
using System.Collections;
using UnityEngine;

public class StorageMessageData
{
	public NetMessageType type;
	public bool isAtLeastGetOnce;
	public Hashtable storage;

	public StorageMessageData(NetMessageType messageType)
	{
		type = messageType;
		isAtLeastGetOnce = false;
		storage = new Hashtable();
	}

	public void storeData(string key, UnityEngine.Object obj)
	{
		if( storage.ContainsKey(key) ){
			storage[key] = obj;
		}else{
			storage.Add(key, obj);
		}
	}

	public UnityEngine.Object getData(string key)
	{
		if( storage.ContainsKey(key) ){
			// Returns null for a missing key or for a value that is not a UnityEngine.Object.
			return ( storage[key] as UnityEngine.Object );
		}
		return null;
	}
}
