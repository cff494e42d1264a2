/*
 * Stores fish-and-path entries and, on each call, wraps them as a new array in a fresh
 * SceneContainer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathConfigDatabase : ScriptableObject
{
    public List<FishWithPath> FishWithPathList;
	
    public SceneContainer GetSceneContainer()
    {
        return new SceneContainer(FishWithPathList.ToArray());
    }
}
