/*
 * Mirrors the game's static state from GameCenter into public fields of this component every
 * frame, so the values can be inspected on a scene object while the game runs. The copying only
 * happens while the debug watch flag is on. Mail and promo events are kept as keyed collections,
 * so each frame they are flattened into arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameControlDataViewer : MonoBehaviour
{
     public GameControl GC;
     public FireStatus nowFireStatus;
     public UserData mainUser;
     public MailInfo[] NowUserMailList;
     public UserData[] allUser;
     public int userFireBulletList;
	
	public ConnectionStatus myConnectionStatus;
	public LoginInterfaceSetting myLoadingInterfaceSetting;
	public UserNotifySign myUserNotifySign;
	public OrderCheckStatus[] myOrderCheckStatus;
	public BranchSetting myBranchSetting;
	public PuppetInfo myPuppetInfo;
	
	public string myLastOpenFirstChargeTime;
	public DailyDialInfo myDailyDialStatus;

    public HttpServerResponseUnionGoodsListResponse httpServerResponseUnionGoodsListResponse;
    public PromoEventStatus[] myEventStatus;
    public LevelMaxDefineInfo myLevelMaxDefine;
    // Update is called once per frame
    private void Update()
    {
        // When the debug flag is off, nothing is refreshed and every field keeps the last value it
        // copied.
        if (GameCenter.GS.DebugSetting.IsGCWatchInfo)
        {
            mainUser = GameCenter.NowUser;
            allUser = GameCenter.ShipUserList;
            userFireBulletList = GameCenter.NowUserBulletFireCount;
			nowFireStatus = GameCenter.NowFireStatus;
			
			myConnectionStatus = GameCenter.SystemConnectionStatus;
			myLoadingInterfaceSetting = GameCenter.NowLoginInterfaceSetting;
			myUserNotifySign = GameCenter.NowUserNotifySign;
			myOrderCheckStatus = GameCenter.NowOrderCheckList;
			myBranchSetting = GameCenter.NowBranchSetting;
			myPuppetInfo = GameCenter.NowPuppetInfo;
            myLevelMaxDefine = GameCenter.MaxLevelDefine;

            // The mail collection is enumerated as string-keyed pairs. Each frame its values are
            // copied into a new array in enumeration order. An empty mailbox sets the field to
            // null rather than to an empty array.
            if(GameCenter.NowUserMailList.Count > 0)
            {
                List<MailInfo> mailList = new List<MailInfo>();
                foreach (KeyValuePair<string, MailInfo> m in GameCenter.NowUserMailList)
                {
                    mailList.Add(m.Value);
                }
                NowUserMailList = mailList.ToArray();
            }
            else
            {
                NowUserMailList = null;
            }


            // Unlike mail, a null or empty event collection leaves myEventStatus holding the array
            // from the last frame that had events.
            if (GameCenter.NowPromoEvents != null && GameCenter.NowPromoEvents.Count>0)
            {
                List<PromoEventStatus> eventList = new List<PromoEventStatus>();
                foreach (PromoEventStatus p in GameCenter.NowPromoEvents.Values)
                {
                    eventList.Add(p);
                }
                myEventStatus = eventList.ToArray();
            }
			
			
			// The last first-charge display time is stored as text so it reads directly in the
			// field.
			myLastOpenFirstChargeTime = GameCenter.LastShowFirstCharge.ToString();
			myDailyDialStatus = GameCenter.DailyDialStatus;
        }
    }
    
}
