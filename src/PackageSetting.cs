/*
 * **********************************************************************************************
 * Class Name : PackageSetting
 * Details : This Class contains all settings for different platform setting (Google, Apple , PC, etc...).
 *           Different branch own their specific branch setting
 *           
 * **********************************************************************************************
 * **********************************************************************************************
 */
using UnityEngine;

public class PackageSetting : ScriptableObject
{
	/// <summary>
	/// Selects which branch asset the parameterless GetBranchSetting reads.
	/// </summary>
	public BranchIdentifier ActiveBranchSetting;

	public PuppetIdentifier ActivePuppetInfo;

    public ForkIdentifier ActiveForkInfo;

	public IdWithTexture[] LoginLogoList;

    private EvroTixAndroidPackage CLAP;

    private EvroTixIosPackage CLIP;

    private EvroTixPCPackage CLPP;

	#region public void function
	public BranchSetting GetBranchSetting()//根据当前激活分支获得对应的分支配置
	{
		return GetBranchSetting (ActiveBranchSetting);
	}
	
	/// <summary>
	/// Each branch type has its own asset under the Database folder of Resources, and the setting
	/// returned is the DeepClone of that asset's MainBranchSetting. Only the four branch types
	/// handled here lead to an asset. For any other type, _branchSetting stays null when it reaches
	/// DeepClone.
	/// </summary>
	public BranchSetting GetBranchSetting(BranchIdentifier type)//获得对应的分支配置
	{
		BranchSetting _branchSetting = null;
		switch(type)
		{
		case BranchIdentifier.EvroTix:
            // Resources.Load with "as" yields null if no asset of that type is found at the path,
            // so each branch's asset must be present under that exact name.
            EvroTixAndroidPackage CLAP = Resources.Load ("Database/EvroTixAndroidPackage") as EvroTixAndroidPackage;
            _branchSetting = CLAP.MainBranchSetting;
			break;
		case BranchIdentifier.Torteza:
            T5126PCPackage T5126Package = Resources.Load ("Database/T5126PCPackage") as T5126PCPackage;
            _branchSetting = T5126Package.MainBranchSetting;
			break;
		case BranchIdentifier.SelteLor:
            SelteLorIosPackage SelteLorPackage = Resources.Load ("Database/SelteLorIosPackage") as SelteLorIosPackage;
            _branchSetting = SelteLorPackage.MainBranchSetting;
			break;
        case BranchIdentifier.Sollaren:
            SollaRenPCPackage SollaRenPackage = Resources.Load ("Database/SollaRenPCPackage") as SollaRenPCPackage;
            _branchSetting = SollaRenPackage.MainBranchSetting;
            break;
		}
		return _branchSetting.DeepClone ();
	}
	
	
	/// <summary>
	/// The last entry whose type matches ActivePuppetInfo wins, and entry 0 is the fallback. The
	/// list is always read from the EvroTixIosPackage asset.
	/// </summary>
	public PuppetInfo GetPuppetInfo()//获得对应的驱动版本API
	{
        EvroTixIosPackage CLIP = Resources.Load ("Database/EvroTixIosPackage") as EvroTixIosPackage;
	    PuppetInfo[] _puppetInfo = CLIP.PuppetInfoList;
		PuppetInfo _currentPuppetInfo = _puppetInfo[0];
	    foreach(PuppetInfo info in _puppetInfo)
	    {
	        if(info.type == ActivePuppetInfo)
	        {
	            _currentPuppetInfo = info;
	        }
	    }
	    
	    return _currentPuppetInfo;
	}


    /// <summary>
    /// Works like GetPuppetInfo, but reads the fork list from the EvroTixAndroidPackage asset.
    /// </summary>
    public ForkInfo GetForkInfo()
    {
        EvroTixAndroidPackage CLAP = Resources.Load ("Database/EvroTixAndroidPackage") as EvroTixAndroidPackage;
        ForkInfo[] _forkInfo = CLAP.ForkInfoList;
        ForkInfo _currentForkInfo = _forkInfo[0];
        foreach(ForkInfo info in _forkInfo)
        {
            if(info.type == ActiveForkInfo)
            {
                _currentForkInfo = info;
            }
        }
        
        return _currentForkInfo;
    }


    /// <summary>
    /// Returns the texture of the first entry with this id, or entry 0's texture for an unknown id,
    /// so LoginLogoList needs at least one entry.
    /// </summary>
    public Texture GetLoginLogo(string id)
    {
        Texture _loginLogo = LoginLogoList[0].texture;
        
        foreach(IdWithTexture element in LoginLogoList)
        {
            if (element.id == id)
            {
                _loginLogo = element.texture;
                break;
            }
        }
        
        return _loginLogo;
    }
	#endregion
}
