/*
 * Turns an array of FishWithPath records into an XML tree grouped by scene type, and reads such a
 * tree back from a file or a string. SceneContainer's constructor sorts the fish into one bucket
 * per SceneDetailType value. XMLSceneInfo turns each bucket into XMLFishInfo entries, and each of
 * those turns its paths into XMLPathInfo. The attributes produce a root element holding
 * Scenes/Scene, each with a type attribute and Fishes/Fish children that have Paths/Path below
 * them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

[Serializable]
[XmlRoot("root")]
public class SceneContainer
{
	[XmlArray("Scenes"),XmlArrayItem("Scene")]
	public XMLSceneInfo[] sceneList;
	
	/// <summary>
	/// XmlSerializer needs this parameterless constructor to deserialize, and sceneList stays null
	/// until the reader fills it.
	/// </summary>
	public SceneContainer()
	{
		
	}
	
	public SceneContainer(FishWithPath[] fishList)
	{
		List<XMLSceneInfo> sceneInfoList = new List<XMLSceneInfo>();

		// One scene entry is made for each enum value, even when no fish belong to it, and a fish
		// listed under several scene types is copied into each of those buckets.
		foreach (int item in Enum.GetValues(typeof(SceneDetailType)))
		{
			SceneDetailType sceneType = (SceneDetailType)item;
			List<FishWithPath> sceneFishList = new List<FishWithPath>();
			foreach (FishWithPath fwp in fishList)
			{
				if (fishAssignedSceneType(fwp,sceneType))
				{
					sceneFishList.Add(fwp);
				}
			}
			sceneInfoList.Add(new XMLSceneInfo(item,sceneFishList.ToArray()));
		}
		
		sceneList = sceneInfoList.ToArray();
	}
	
	public void Save(string path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SceneContainer));
		// FileMode.Create overwrites any file already at path.
		using( FileStream stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize( stream, this );
		}	
	}

	public static SceneContainer Load( string path)
	{ 
		XmlSerializer serializer = new XmlSerializer(typeof( SceneContainer ));
		// FileMode.Open throws when the file does not exist.
		using(FileStream stream = new FileStream(path, FileMode.Open))
		{	 
			return serializer.Deserialize(stream) as SceneContainer;
		}
		
	}	
	
	public static SceneContainer LoadFromText(string text) 
	{
		XmlSerializer serializer = new XmlSerializer(typeof( SceneContainer ));
		StringReader reader = new StringReader(text);
		return serializer.Deserialize(reader) as SceneContainer;
	}

	/// <summary>
	/// Scans the fish's scene list in order and stops at the first match.
	/// </summary>
	private bool fishAssignedSceneType(FishWithPath fwp,SceneDetailType type)
	{
		bool have = false;
		foreach (SceneDetailType item in fwp.sceneList)
		{
			if (item == type)
			{
				have = true;
				break;
			}
		}
		return have;
	}
}

[System.Serializable]
public class XMLSceneInfo
	{
		[XmlAttribute("type")]
		public int type;
		
		[XmlArray("Fishes"),XmlArrayItem("Fish")]
		public XMLFishInfo[] fishes;
		
		public XMLSceneInfo(){}
	
		public XMLSceneInfo(int sceneType,FishWithPath[] fishList)
		{
			type = sceneType;
			fishes = new XMLFishInfo[fishList.Length];
			for (int i=0; i<fishes.Length; i++)
			{
				fishes[i] = new XMLFishInfo(fishList[i]);
			}
		}
}


[System.Serializable]
	public class XMLFishInfo
	{
		[XmlAttribute("id")]
		public string id;
		
		[XmlAttribute("size")]
		public int size;

		[XmlAttribute("weight")]
		public int weight;

		[XmlAttribute("minCount")]
		public int minCount;

		[XmlAttribute("maxCount")]
		public int maxCount;

		[XmlArray("Paths"),XmlArrayItem("Path")]
		public XMLPathInfo[] paths;

		public XMLFishInfo(){}
		public XMLFishInfo(FishWithPath fwp)
		{
			id = fwp.fishId;
			size = fwp.fishSize;
			weight = fwp.weight;
			minCount = fwp.minCount;
			maxCount = fwp.maxCount;
			// Each PathDurationInfo becomes one Path element with its id and duration, in the same
			// order.
			paths = new XMLPathInfo[fwp.pathList.Length];
			for (int i=0; i<paths.Length; i++)
			{
				paths[i] = new XMLPathInfo(fwp.pathList[i]);
			}
		}
	}

[System.Serializable]
public class XMLPathInfo
{
	[XmlAttribute("id")]
	public string id;
	
	[XmlAttribute("duration")]
	public float duration;
	
	public XMLPathInfo(){}
	public XMLPathInfo(PathDurationInfo pdi)
	{
		id = pdi.pathId;
		duration = pdi.duration;
	}
}
