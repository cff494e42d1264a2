/*
 * Shows one battery slot. Start reads its price by batteryIndex, then UpdateBatteryItem picks one
 * of three mutually exclusive states.
 */
using UnityEngine;

public class UIBatteryItem : MonoBehaviour
{
    public GameObject  selectTag;
    public int batteryIndex;
    public UIButton buttonBuy;
    public UIButton buttonSelect;
    public UILabel buyValueLable;
    private BatteryInfo batteryInfo;


	void Start ()
	{
        batteryInfo = GameCenter.GD.GetBatteryInfo(batteryIndex);
        buyValueLable.text = batteryInfo.buyValue.ToString();

        UpdateBatteryItem();
	}

    public void UpdateBatteryItem()
    {
        selectTag.SetActive(GameCenter.NowUser.batteryIndex == batteryIndex ? true : false);
        buttonBuy.gameObject.SetActive(GameCenter.NowUser.IsHaveBattery(batteryIndex) ? false : true);
        // The select button appears only for a battery that is owned and not in use. For example,
        // an owned but unselected battery hides both the tag and the buy button, so select shows.
        buttonSelect.gameObject.SetActive(selectTag.activeSelf || buttonBuy.gameObject.activeSelf ? false : true);
    }

    public void OnUserBuyBattery()
    {
        GameCenter.onUserBuyBattery(batteryIndex);

    }

    public void OnUserChangeBattery()
    {
        GameCenter.onUserChangeBattery(batteryIndex);
    }
}
