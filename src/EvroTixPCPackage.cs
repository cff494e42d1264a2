/*
 * Asset holding a main branch setting and nothing else.
 */
using UnityEngine;

public class EvroTixPCPackage : ScriptableObject {
	
	public BranchSetting MainBranchSetting;
}
