/*
 * Asset holding a main branch setting and an array of puppet entries.
 */
using UnityEngine;

public class EvroTixIosPackage : ScriptableObject {
	
	public BranchSetting MainBranchSetting;

	public PuppetInfo[] PuppetInfoList;
}
