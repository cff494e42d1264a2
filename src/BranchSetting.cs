/*
 * Holds a branch's serialized configuration, such as login types, goods lists, server lists and
 * id/desc server settings, together with server addresses supplied at runtime, and answers lookups
 * over both. Address lookups prefer the runtime values: after SetServerProvideLoginServerAddress
 * or SetServerProvideLoginServerBackupAddress, a flag makes the getters return the supplied values
 * until ClearServerProvideLoginServerAddress resets the flags. Most list lookups scan the whole
 * array, so when entries repeat the last match wins.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class BranchSetting
{
	public string id;
	public BranchIdentifier type;
	public string desc;

	public SystemBranchSetting systemSetting;
	public LoginPlatTypeBranchSetting[] loginTypeList;
	public DisplayBranchSetting displaySetting;
	public LobbyBranchSetting lobbySetting;
	public CustomServiceBranchSetting customServiceSetting;
	public string iosNowVersion;
	public string nowVersionString;
	public string iosAppId;
	public UnionGoodsInfo[] androidGoodsList;
	public UnionGoodsInfo[] iosGeneralGoodsList;
	public UnionGoodsInfo[] iosIAPGoodsList;
	public UnionGoodsInfo[] diamondGoodsList;
	public CurrencyBranchSetting currencySetting;
	public PVEMasterBranchSetting PVEMasterSetting;
	public ServerAddressBranchSetting[] serverList;
	public BranchServerType activeServerType;
	public IdWithDesc[] serverSettingList;
	// no setting data
	private string nowLoginServerAddress;
	/// <summary>
	/// Each flag decides whether the matching stored address is used; the stored value alone is not
	/// enough.
	/// </summary>
	private bool hasServerLoginServerAddress;
	private string[] nowLoginServerBackupAddress;
	private bool hasServerLoginServerBackupAddress;
	private string[] nowGameServerAddress;

	public BranchSetting()
	{
	}

	/// <summary>
	/// Copies through a BinaryFormatter round trip in memory, so private runtime fields are copied
	/// too, and every referenced type must be Serializable or Serialize throws.
	/// </summary>
	public BranchSetting DeepClone()
	{
		using (Stream objectStream = new MemoryStream())
		{
		    var formatter = new BinaryFormatter();
			formatter.Serialize(objectStream, this);
			objectStream.Seek(0, SeekOrigin.Begin);
			return formatter.Deserialize(objectStream) as BranchSetting;
		}
	}

	/// <summary>
	/// Returns the desc of the last matching entry; when none matches, "Mid" and "Sid" fall back to
	/// "0" and any other id yields null.
	/// </summary>
	public string GetServerSetting(string id)
	{
		string desc = null;
		foreach(IdWithDesc setting in serverSettingList)
		{
			if(setting.id == id)
			{
				desc = setting.desc;
			}
		}
		if(desc == null)
		{
			if(id == "Mid" || id == "Sid")
			{
				desc = "0";
			}
		}
		return desc;
	}

	/// <summary>
	/// Updates only the first matching entry; an unknown id is ignored and nothing is added.
	/// </summary>
	public void SetServerSetting(string id, string value)
	{
		int count = 0;
		int savePoint = -1;
		foreach(IdWithDesc setting in serverSettingList)
		{
			if(setting.id == id)
			{
				savePoint = count;
				break;
			}
			++count;
		}
		if(savePoint >= 0)
		{
			serverSettingList[savePoint].desc = value;
		}
	}

	public void SetGameServerAddress(string[] list)
	{
		nowGameServerAddress = list;
	}

	/// <summary>
	/// An index outside the array falls back to 0, so with three addresses both 5 and -1 return the
	/// first.
	/// </summary>
	public string GetGameServerAddress(int index)
	{
		if(index >= nowGameServerAddress.Length || index < 0)
		{
			index = 0;
		}
		return nowGameServerAddress[index];
	}

	public void SetServerProvideLoginServerAddress(string address)
	{
		hasServerLoginServerAddress = true;
		nowLoginServerAddress = address;
	}

	public void SetServerProvideLoginServerBackupAddress(string[] address)
	{
		hasServerLoginServerBackupAddress = true;
		nowLoginServerBackupAddress = address;
	}

	/// <summary>
	/// Only the flags are reset; the stored addresses remain and still appear in
	/// GetServerAddressList.
	/// </summary>
	public void ClearServerProvideLoginServerAddress()
	{
		hasServerLoginServerAddress = false;
		hasServerLoginServerBackupAddress = false;
	}

	public void SetPreDiamondCostCoin(int preDiamondCost)
	{
		Debug.Log("[BRANCHSETTING] Set Pre Diamond Cost Coin :: " + preDiamondCost);
		for(int i=0;i<diamondGoodsList.Length;++i)
		{
			// For example, coinValue 10 at a cost of 100 gives "1000" followed by the fixed
			// suffix.
			diamondGoodsList[i].rmbDesc = (diamondGoodsList[i].coinValue * preDiamondCost).ToString() + "金币";
		}
	}

	/// <summary>
	/// Without a supplied address, it starts from serverList[0] and takes the last entry whose type
	/// equals activeServerType, so serverList needs at least one entry.
	/// </summary>
	public string GetServerAddress()
	{
		if(hasServerLoginServerAddress)
		{
			return nowLoginServerAddress;
		}
		string address = serverList[0].address;
		foreach(ServerAddressBranchSetting server in serverList)
		{
			if(server.type == activeServerType)
			{
				address = server.address;
			}
		}
		return address;
	}

	/// <summary>
	/// Indexes 2 and 3 map to backup entries 0 and 1 when a backup list was supplied, so index 3
	/// returns the second backup. Any other index returns GetServerAddress().
	/// </summary>
	public string GetServerAddress(int index)
	{
		bool useBackup = false;
		if(index == 2 || index == 3)
		{
			if(hasServerLoginServerBackupAddress)
			{
				useBackup = true;
			}
		}
		if(useBackup)
		{
			return nowLoginServerBackupAddress[index - 2];
		}
		else
		{
			return GetServerAddress();
		}
	}

	public string[] GetServerBackupAddress()
	{
		return (hasServerLoginServerBackupAddress) ? nowLoginServerBackupAddress : new string[0]; 
	}

	/// <summary>
	/// Falls back to System when no entry matches.
	/// </summary>
	public LoginPlatType GetLoginPlatType(BranchLoginType type)
	{
		LoginPlatType result = LoginPlatType.System;
		foreach(LoginPlatTypeBranchSetting loginType in loginTypeList)
		{
			if(loginType.type == type)
			{
				result = loginType.platType;
			}
		}
		return result;
	}

	/// <summary>
	/// Packs the three runtime address values into one object and returns it as JSON, whatever the
	/// flags say.
	/// </summary>
	public string GetServerAddressList()
	{
		ServerAddressListBranchSetting serverAddress = new ServerAddressListBranchSetting();
		serverAddress.nowLoginServerAddress = nowLoginServerAddress;
		serverAddress.nowLoginServerBackupAddress = nowLoginServerBackupAddress;
		serverAddress.nowGameServerAddress = nowGameServerAddress;
		return JsonUtility.ToJson(serverAddress);
	}
}
