/*
 * Asset holding a main branch setting and an array of fork entries.
 */
using UnityEngine;

public class EvroTixAndroidPackage : ScriptableObject {
	
	public BranchSetting MainBranchSetting;

	public ForkInfo[] ForkInfoList;
}
