/*
 * Renders one weapon upgrade row from a WeaponUpgradeInfo. The resulting gun value picks the gun
 * sprite and its offset, and a positive PVP addition is shown as a percentage. The unlocked and
 * canUpgrade flags switch the holders. A row that can't be upgraded shows "???" prices and shrinks
 * to 90% scale.
 */
using UnityEngine;

public class UIUpgradeItem : MonoBehaviour
{

    public int index;

    public UISprite gunSp;

    public UILabel valueLabel;
    public UILabel pvpAddLabel;
    public UILabel coinLabel;
    public UILabel costLabel;

    public GameObject pvpHolder;
    public GameObject lockHolder;
    public GameObject costHolder;
    public GameObject giftHolder;
    public GameObject successHolder;

    public GameObject effect;
    public UIButton buttonUnlock;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateItem(WeaponUpgradeInfo info, bool canUpgrade, bool unlocked)
    {
        valueLabel.text = info.resultGunValue.ToString();
        // Gun03 at or above the PVEPro scene's minimum gun value, Gun02 at or above the PVEMiddle
        // minimum, otherwise Gun01.
        gunSp.spriteName = info.resultGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue ? "Gun03" : (info.resultGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue ? "Gun02" : "Gun01");
        gunSp.transform.localPosition = new Vector3(0, info.resultGunValue >= 30 && info.resultGunValue < 300 ? -40 : -25, 0);
        gunSp.MakePixelPerfect();
        if (info.pvpAddition > 0)
        {
            pvpHolder.SetActive(true);
            float percent = info.pvpAddition * 100;
            // One decimal only when the value has a fraction: 0.5 gives 50 and shows "50", 0.125
            // gives 12.5 and shows "12.5".
            pvpAddLabel.text = percent.ToString(percent.ToString(System.Globalization.CultureInfo.InvariantCulture).Contains(".") ? "f1" : "f0");
        }
        else
        {
            pvpHolder.SetActive(false);
        }

        // Disabled first, so only the canUpgrade branch turns the unlock button on.
        buttonUnlock.isEnabled = false;
        if (unlocked)
        {
            lockHolder.SetActive(false);
            successHolder.SetActive(true);
            costHolder.SetActive(false);
        }
        else
        {
            lockHolder.SetActive(true);
            successHolder.SetActive(false);
            costHolder.SetActive(true);
        }

        if (canUpgrade)
        {
            buttonUnlock.isEnabled = true;
            effect.SetActive(true);
            coinLabel.text = "" + info.coinPrize;
            giftHolder.gameObject.SetActive(info.coinPrize > 0);
            costLabel.text = "" + info.needDiamond;
            transform.localScale = Vector3.one;
        }
        else
        {
            effect.SetActive(false);
            coinLabel.text = "???";
            giftHolder.gameObject.SetActive(info.coinPrize > 0);
            costLabel.text = "???";
            transform.localScale = Vector3.one * 0.9f;
        }
    }
}
