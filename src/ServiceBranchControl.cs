using UnityEngine;
using System.Xml.Serialization;

public class ServiceBranchControl : MonoBehaviour
{

    public UILabel webSiteLabel;
    public UILabel phone400Label;
    public UILabel qqLabel;
    public UILabel copyrightLabel;
    public UILabel companyLabel;

	// Use this for initialization
	void Start ()
	{
        // All five labels come from the active branch setting. They are filled once at Start, so
        // later changes to the setting are not shown.
        CustomServiceBranchSetting serviceSetting =   GameCenter.NowBranchSetting.customServiceSetting;

        webSiteLabel.text = serviceSetting.webSite;
        phone400Label.text = serviceSetting.phone400;
        qqLabel.text = serviceSetting.qqNumber;
        copyrightLabel.text = serviceSetting.copyright;
        companyLabel.text = serviceSetting.companyName;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
