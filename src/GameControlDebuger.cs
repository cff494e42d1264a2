/*
 * Gives inspector toggles that each run one game or network action on the next frame, then switch
 * themselves off. testIntHolder and testStringHolder feed arguments into some of these actions.
 * testActionName picks which branch the second trigger runs.
 */
using UnityEngine;

public class GameControlDebuger : MonoBehaviour
{

    public bool testAndroidEscapeKey = false;
	public bool testNetStop = false;
    public string testStringHolder;
    public int testIntHolder;
    public bool testActionTigger = false;
	public NetMessageType testActionName;
	public bool testActionTiggerII = false;
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Each flag is cleared before its action runs, so the action fires once even if it throws.
        if (testAndroidEscapeKey)
        {
            testAndroidEscapeKey = false;
            GameCenter.UserOnAndroidEscapeKey();
        }
		
		if (testNetStop)
        {
            testNetStop = false;
			GameCenter.POST.StopNet();
        }

        if (testActionTigger)
        {

            testActionTigger = false;
            GameCenter.onActiveRobot(testIntHolder);
        }
		
		if (testActionTiggerII)
        {
            testActionTiggerII = false;
            // The enum value only chooses a branch, and most cases do something unrelated to their
            // message name. Login deletes the stored auth preference. IntoShip sends
            // PromoEventsInit. LockFish and RageFire do nothing.
            switch(testActionName)
			{
			case NetMessageType.Login:
				PlayerPrefs.DeleteKey(PrefsSettingKey.StoreUserAuth.ToString());
				break;
			case NetMessageType.IntoShip:
                GameCenter.POST.MsgOut(NetMessageType.PromoEventsInit);
				break;
            case NetMessageType.GetUserInfo:
                // testStringHolder must hold the key of a loaded promo event for this lookup.
                IdWithCount[] rewards = GameCenter.NowPromoEvents[testStringHolder].GetNowReward();
                foreach (IdWithCount reward in rewards)
                {
                    Debug.Log(reward.GetDesc());
                }
                break;
            case NetMessageType.Shoot:

                Debug.Log(GameCenter.ModifyNicknameCost.GetDesc());
                break;
			case NetMessageType.ShootTorpedo:

                // Passes testStringHolder through as the argument for the mobile login trigger.
                GameCenter.SystemConnectionStatus.triggerEvroTixLoginFromMobile(testStringHolder);
				break;
            case NetMessageType.LockFish:

				break;
            case NetMessageType.RageFire:

                break;
			}

        }
    }
}
