/*
 * Detail panel for one inventory item, with give and sell sub-panels. UpdateItemInfo loads the
 * item's info and decides which action buttons show. OpenGiveItem and OpenSaleItem open a
 * sub-panel with its confirm button disabled, CorrectInput re-checks the count fields as the
 * player types, and GiveItem and SaleItem send the parsed values to GameCenter. Later calls read
 * nowIwc and nowUserId, so UpdateItemInfo or SetNowIwc must run first.
 */
using UnityEngine;

public class UIHandleItem : MonoBehaviour
{
    public UIItem item;
    public UILabel nameLabel;
    public UILabel saleValueLabel;
    public UILabel descLabel;
    //给予
    public GameObject giveHolder;
    public UIItem giveItem;
    public UIInput giveInputLabel;
    public UIInput giveNumInputLabel;
    //出售
    public GameObject saleHolder;
    public UIItem saleItem;
    public UIInput saleNumInputLabel;
    //按钮
    public UIButton buttonShowSale;
    public UIButton buttonShowGive;
    public UIButton buttonSale;
    public UIButton buttonGive;

    private IdWithCount nowIwc;
    /// <summary>
    /// Preset recipient; when it is non-null, the recipient field is locked and CloseGiveItem keeps
    /// its text.
    /// </summary>
    private string nowUserId;

    // Use this for initialization
    void Start()
    {

    }

    public void SetNowIwc(IdWithCount iwc)
    {
        nowIwc = iwc;
    }

    public IdWithCount GetNowIwc()
    {
        return nowIwc;
    }

    //更新信息
    public void UpdateItemInfo(IdWithCount iwc, bool needSale = true, string userId = null)
    {
        nowIwc = iwc;
        nowUserId = userId;
        ItemInfo info = GameCenter.GD.GetItemInfo(iwc.id);
        item.UpdateItem(iwc);
        nameLabel.text = info.name;
        // A saleValue of zero or less marks the item as not for sale and hides both action
        // buttons; needSale false hides only the sell button.
        saleValueLabel.text = info.saleValue > 0 ? info.saleValue.ToString() + " 金币/个" : "不可出售";
        if (info.saleValue > 0)
        {
            buttonShowSale.gameObject.SetActive(needSale ? true : false);
            buttonShowGive.gameObject.SetActive(true);
        }
        else
        {
            buttonShowSale.gameObject.SetActive(false);
            buttonShowGive.gameObject.SetActive(false);
        }
        descLabel.text = info.desc;
        if (userId != null)
        {
            giveInputLabel.value = userId;
            // Disabling the input stops the player from changing the preset recipient.
            giveInputLabel.enabled = false;
        }
        else
        {
            // A recipient left from an earlier preset one is cleared.
            if (!giveInputLabel.enabled)
            {
                giveInputLabel.value = string.Empty;
            }
            giveInputLabel.enabled = true;
        }      
        
    }

    #region Check Num Input
    public void CorrectInput()
    {
        //赠送
        if (giveHolder.activeSelf)
        {
            if (giveNumInputLabel.value == string.Empty || giveInputLabel.value == string.Empty)
            {
                // An empty count or recipient disables giving; a non-empty count is then checked
                // below.
                buttonGive.isEnabled = false;
            }
            if (giveNumInputLabel.value.Length > 0)
            {
                // A count above the stack is clamped: owning 12 and typing 50 rewrites the field
                // to "12".
                if (int.Parse(giveNumInputLabel.value) > nowIwc.count)
                {
                    giveNumInputLabel.value = nowIwc.count.ToString();
                }
                // A leading "0" (such as "0" or "05") keeps the button disabled, so only positive
                // counts without a leading zero are accepted, and only with a recipient.
                buttonGive.isEnabled = giveNumInputLabel.value.Substring(0, 1) == "0" || giveInputLabel.value == string.Empty ? false : true;
            }
        }
        //出售
        if (saleHolder.activeSelf)
        {
            if (saleNumInputLabel.value == string.Empty)
            {
                buttonSale.isEnabled = false;
            }
            if (saleNumInputLabel.value.Length > 0)
            {
                if (int.Parse(saleNumInputLabel.value) > nowIwc.count)
                {
                    saleNumInputLabel.value = nowIwc.count.ToString();
                }
                // Uses the same leading-zero rule as giving, but selling needs no recipient.
                buttonSale.isEnabled = saleNumInputLabel.value.Substring(0, 1) == "0" ? false : true;
            }
        }
    }
    #endregion

    #region Give Item
    public void OpenGiveItem()
    {
        giveHolder.SetActive(true);
        // The confirm button stays disabled until CorrectInput accepts the input.
        buttonGive.isEnabled = false;
        giveItem.UpdateItem(nowIwc);
    }

    public void CloseGiveItem()
    {
        // A preset recipient survives closing; a typed one is cleared.
        if (nowUserId == null)
        {
            giveInputLabel.value = string.Empty;
        }
        giveNumInputLabel.value = string.Empty;
        giveHolder.SetActive(false);
    }
    #endregion

    #region Sale Item
    public void OpenSaleItem()
    {
        saleHolder.SetActive(true);
        buttonSale.isEnabled = false;
        saleItem.UpdateItem(nowIwc);
    }

    public void CloseSaleItem()
    {
        saleNumInputLabel.value = string.Empty;
        saleHolder.SetActive(false);
    }
    #endregion


    #region 按钮回调函数
    //赠送
    public void GiveItem()
    {
        // The count is parsed again at send time, so the field must hold a number that
        // CorrectInput has already accepted.
        GameCenter.onUserGiveItem(nowIwc.id, giveInputLabel.value, int.Parse(giveNumInputLabel.value));
    }
    //出售
    public void SaleItem()
    {
        GameCenter.onUserSaleItem(nowIwc.id, int.Parse(saleNumInputLabel.value));
    }
    #endregion

}
