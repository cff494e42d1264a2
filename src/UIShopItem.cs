/*
 * Shop tile for one goods package. UpdateItemInfo stores the package and fills its labels, and the
 * free-coin parts are optional. The click handler set in Start sends the stored package by the
 * tile's charge target. Coins open the payment window on the original fork, and on other forks
 * they charge directly behind a loading indicator. Diamonds always charge directly.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour {
    public int index;
    public PaymentType paymentType;

    public ChargeTargetType type;

    public GameObject freeCoinHolder;
    public UILabel freeCoinLabel;
    public UILabel valueLabel;
    public UILabel rmbLabel;

    private UnionGoodsInfo nowInfo;
    void Start()
    {
        UIEventListener.Get(gameObject).onClick = ClickItem;
    }

    public void UpdateItemInfo(UnionGoodsInfo info)
    {
        nowInfo = info;
        // The free-coin widgets may be absent, so each one is null-checked; the holder shows only
        // when the free coin value is positive.
        if (freeCoinHolder != null)
        {
            freeCoinHolder.SetActive(info.freeCoinValue > 0 ?  true : false);
        }

        if(freeCoinLabel != null)
        {
            freeCoinLabel.text = info.freeCoinDesc;
        }

        valueLabel.text =  info.coinDesc;
        rmbLabel.text = info.rmbDesc;
    }

    public void ClickItem(GameObject go)
    {
        switch(type)
        {
            case ChargeTargetType.Coin:
                if(GameCenter.IsNowFork(ForkIdentifier.OriginalVersion))
                {
                    GameCenter.WINDOW.windowShop.ShowPayment(nowInfo, type);
                }
                else
                {
                    GameCenter.WINDOW.LoadingStart();
                    GameCenter.onEvroTixUserChargeUnionGoodsCoin(nowInfo, ChargePlatType.Direct);
                }

                break;
            case ChargeTargetType.Diamond:
                GameCenter.WINDOW.LoadingStart();
                GameCenter.onEvroTixUserChargeUnionGoodsDiamond(nowInfo);
                break;
        }
        
    }
}
