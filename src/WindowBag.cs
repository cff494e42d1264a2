/*
 * Drives the bag window: a user info header, a grid of item slots, and panels for changing avatar,
 * nickname, login or second password, and binding a phone. Each action checks local input, then
 * shows a warning box or starts the loading indicator and hands off to a GameCenter call. Results
 * come back through public methods such as CheckBindingPhoneResult and BindPhoneResult. Item slots
 * are pooled in items and reused. The phone panel's resend countdown, reSendTime, is shared by
 * CorrectInput, the timer coroutine and closeBindPhone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WindowBag : MonoBehaviour
{
    #region inspector
    //user info
    public UILabel nickNameLabel;
    public UIProgressBar expProgress;
    public UILabel lvLabel;
    public UISprite vipTag;
    public UILabel idLabel;
    public UILabel guidLabel;
    public UILabel coinLabel;
    public UILabel diamondLabel;

    //item holder
    public UIGrid grid;
    public UIScrollView scrollView;
    public GameObject noItemHolder;
    public GameObject itemPrefab;
    /// <summary>
    /// Slot pool; updateItems adds entries and never removes them.
    /// </summary>
    public List<UIItem> items = new List<UIItem>();

    //change pass holder
    public GameObject changePassHolder;
    public UIInput oldPassInput;
    public UIInput newPassInput;
    public UIInput newPassRepInput;

    //change name/icon holder
    public UISprite userIcon;
    public UIInput nameInputLabel;
    public UIHandleItem handleItem;
    public GameObject changeIconHolder;
    public GameObject changeNameHolder;
    public UILabel changeNameNoticLabel;

    //phone bind holder
    public GameObject bindPhoneHolder;
    public UIInput bindPhoneInput;
    public UIInput bindPhoneCaptchaInput;
    public UILabel bindPhoneCodeLabel;
    public GameObject checkBindWaitingHolder;
    public GameObject notBindHolder;
    public GameObject isBindHolder;
    public UILabel bindPhoneNumberLabel;
    public UIButton buttonBindPhone;
    public UIButton buttonSendCode;

    public UIButton buttonChangeName;
    #endregion

    void Start()
    {
        // Both phone buttons start disabled until CorrectInput sees valid input.
        buttonBindPhone.isEnabled = false;
        buttonSendCode.isEnabled = false;
    }

    void Update()
    {

    }

    #region user info
    public void UpdateUserInfo()
    {
        UserData user = GameCenter.NowUser;
        nickNameLabel.text = user.userNickname;
        float exp = user.exp;
        float maxExp = GameCenter.GetLevelMaxExp(user.level);
        // Float division, so a level maximum of 0 yields infinity or NaN rather than an exception.
        expProgress.value = exp / maxExp;
        lvLabel.text = user.level.ToString();
        vipTag.spriteName = "VIP" + user.vipLevel.ToString();
        idLabel.text = user.puid;
        guidLabel.text = user.gameid;
        coinLabel.text = user.coin.ToString();
        diamondLabel.text = user.diamond.ToString();

        // Seeds the pending avatar choice with the current avatar, so OnChangeUserIcon sends it
        // unchanged unless CheckUserIcon picks another.
        iconIndex = user.userAvatorId;
        userIcon.spriteName = "head-0" + (iconIndex + 1).ToString();
    }
    #endregion

    #region items holder
    public void UpdateItems()
    {
        updateItems(GameCenter.NowUser.itemList);
    }

    private void updateItems(IdWithCount[] iwc)
    {
        // Up to 12 entries: existing slots are reused and only the first 12 stay visible. No slot
        // is created here, so entries beyond the pool size are not shown.
        if (iwc.Length <= 12)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].gameObject.SetActive(i < 12);
                // Filled slots open the handle panel on click; empty slots lose their click
                // handler.
                if (i < iwc.Length)
                {
                    items[i].UpdateItem(iwc[i]);
                    UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                }
                else
                {
                    items[i].SetNullItem();
                    UIEventListener.Get(items[i].gameObject).onClick = null;
                }
            }
        }
        else
        {
            // Grows the slot pool but never shrinks it; when the list shrinks, the extra slots are
            // emptied instead. Slots a short list hid are shown again.
            if (iwc.Length <= items.Count)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].gameObject.SetActive(true);
                    if (i < iwc.Length)
                    {
                        items[i].UpdateItem(iwc[i]);
                        UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                    }
                    else
                    {
                        items[i].SetNullItem();
                        UIEventListener.Get(items[i].gameObject).onClick = null;
                    }
                }
            }
            else
            {
                // Pool too small: existing slots are refilled, and new ones are instantiated under
                // the grid with a reset local transform until every entry has a slot.
                for (int i = 0; i < iwc.Length; i++)
                {
                    if (i >= items.Count)
                    {
                        UIItem item = Instantiate<GameObject>(itemPrefab).GetComponent<UIItem>();
                        item.transform.parent = grid.transform;
                        item.transform.localEulerAngles = Vector3.zero;
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localScale = Vector3.one;
                        items.Add(item);
                        item.UpdateItem(iwc[i]);
                        UIEventListener.Get(item.gameObject).onClick = clickItem;
                    }
                    else
                    {
                        items[i].gameObject.SetActive(true);
                        items[i].UpdateItem(iwc[i]);
                        UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                    }
                }
            }

            // Only this branch re-syncs an open handle panel. If the user still owns the handled
            // item, the panel gets the new entry for it; otherwise the give, sale and handle
            // panels close.
            if (handleItem.gameObject.activeSelf)
            {
                IdWithCount handledIwc = handleItem.GetNowIwc();
                if (GameCenter.NowUser.GetItemCount(handledIwc.id) > 0)
                {
                    foreach (IdWithCount item in iwc)
                    {
                        if (handledIwc.id == item.id)
                        {
                            handleItem.SetNowIwc(item);
                        }
                    }
                }
                else
                {
                    handleItem.CloseGiveItem();
                    handleItem.CloseSaleItem();
                    closeHandleItem();
                }
            }
        }
        // Re-enabling the grid makes it lay the slots out again.
        grid.enabled = true;
    }

    private void clickItem(GameObject go)
    {
        // The handle panel is shown, then filled with the clicked slot's entry.
        handleItem.gameObject.SetActive(true);
        UIItem item = go.GetComponent<UIItem>();
        handleItem.UpdateItemInfo(item.GetSelfIwc(), true);
    }
    #endregion

    #region change user icon and name

    private int iconIndex;

    public UIToggle[] userIcons;

    /// <summary>
    /// Takes the first toggle that is on; if none is on, iconIndex keeps its earlier value.
    /// </summary>
    public void CheckUserIcon()
    {
        for (int i = 0; i < userIcons.Length; i++)
        {
            if (userIcons[i].value)
            {
                iconIndex = i;
                break;
            }
        }
    }

    public void CorrectInput()
    {
        if (changeNameHolder.activeSelf)
        {
            // A name needs at least one character.
            buttonChangeName.isEnabled = nameInputLabel.value.Length > 0 ? true : false;
        }

        if (bindPhoneHolder.activeSelf)
        {
            // Sending a code needs exactly 11 digits and no resend countdown running; binding also
            // needs a non-empty code.
            buttonSendCode.isEnabled = bindPhoneInput.value.Length == 11 && reSendTime == 300 ? true : false;
            buttonBindPhone.isEnabled = bindPhoneInput.value.Length == 11 && bindPhoneCaptchaInput.value.Length > 0 ? true : false;
        }
    }

    public void OnChangeUserIcon()
    {
        GameCenter.onUserUpdateUserInfo(iconIndex);

    }

    public void OnCahangeUserName()
    {
        GameCenter.onUserUpdateUserInfo(nameInputLabel.value);
    }

    public void openChangeIcon()
    {
        changeIconHolder.SetActive(true);
        // Pre-selects the current avatar; userAvatorId must be a valid index into userIcons.
        userIcons[GameCenter.NowUser.userAvatorId].value = true;
    }

    public void openChangeName()
    {
        changeNameHolder.SetActive(true);
        nameInputLabel.value = GameCenter.NowUser.userNickname;
        string unit = string.Empty;
        // Only COIN and DIAMOND have a unit word; any other cost id leaves it empty.
        switch (GameCenter.ModifyNicknameCost.id)
        {
            case "COIN":
                unit = "金币";
                break;
            case "DIAMOND":
                unit = "钻石";
                break;
        }
        // The cost notice appears only when renaming has a positive cost.
        changeNameNoticLabel.gameObject.SetActive(GameCenter.ModifyNicknameCost.count > 0);
        changeNameNoticLabel.text = "第一次修改免费，此后每次" + GameCenter.ModifyNicknameCost.count.ToString() + unit;
    }


    public void openBindPhone()
    {
        bindPhoneHolder.SetActive(true);
        // Requests the bind status; CheckBindingPhoneResult is what swaps the waiting holder for
        // the bound or unbound view.
        GameCenter.onEvrotixUserGetPhoneBindStatus();
    }

    public void closeHandleItem()
    {
        handleItem.gameObject.SetActive(false);
    }

    public void closeChangeIcon()
    {
        changeIconHolder.SetActive(false);
    }

    public void closeChangeName()
    {
        changeNameHolder.SetActive(false);
    }

    public void closeBindPhone()
    {
        // Stops the countdown and restores all phone state. reSendTime goes back to 300 so
        // CorrectInput can enable sending again, and the waiting holder returns so the next
        // opening starts in the checking state.
        StopAllCoroutines();
        bindPhoneCodeLabel.text = "发送验证码";
        reSendTime = 300;
        bindPhoneInput.value = string.Empty;
        bindPhoneCaptchaInput.value = string.Empty;
        buttonBindPhone.isEnabled = false;
        buttonSendCode.isEnabled = false;
        checkBindWaitingHolder.SetActive(true);
        isBindHolder.SetActive(false);
        notBindHolder.SetActive(false);
        bindPhoneHolder.SetActive(false);
    }

    #endregion

    #region change pass holder

    private bool isChangeSecondPass;

    public void ChangePass()
    {
        // Checks run in this order, and only the first failure is reported: new same as old, old
        // shorter than 6, new shorter than 6, repeat mismatch. Old and new both "abc" gives the
        // same-password warning, not a length warning.
        if (oldPassInput.value == newPassInput.value)
        {
            registerWrongInfo("新密码不能与旧密码相同，请重新输入。");
        }
        else if (oldPassInput.value.Length < 6)
        {
            registerWrongInfo("旧密码长度不足6位，请重新输入。");
        }
        else if (newPassInput.value.Length < 6)
        {
            registerWrongInfo("新密码长度不足6位，请重新输入。");
        }
        else if (newPassInput.value != newPassRepInput.value)
        {
            registerWrongInfo("密码输入不一致，请重新输入。");
        }
        else
        {
            // The flag set by the Open methods picks the login or the second password call.
            GameCenter.WINDOW.LoadingStart();
            if (!isChangeSecondPass)
            {
                GameCenter.onUserModifyLoginPassword(oldPassInput.value, newPassInput.value);
            }
            else
            {
                GameCenter.onUserModifySecondPassword(oldPassInput.value, newPassInput.value);
            }
        }
    }

    private void registerWrongInfo(string text)
    {
        GameCenter.ALERT.CreatWarningBox(text, null, "提示", "确定");
    }

    public void OpenChangePass()
    {
        // Only the login password panel is gated by GameCenter; OpenChangeSecondPass opens without
        // a check.
        if (GameCenter.IsUserCanModifyLoginPassword())
        {
            isChangeSecondPass = false;
            changePassHolder.SetActive(true);
        }
    }

    public void OpenChangeSecondPass()
    {
        isChangeSecondPass = true;
        changePassHolder.SetActive(true);
    }

    public void CloseChangePass()
    {
        changePassHolder.SetActive(false);
        // Cleared so the next opening, for either password, starts empty.
        oldPassInput.value = string.Empty;
        newPassInput.value = string.Empty;
        newPassRepInput.value = string.Empty;
    }
    #endregion

    public void OnEvroTixUserBindPhone()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onEvroTixUserBindPhone(bindPhoneInput.value, bindPhoneCaptchaInput.value);
    }

    public void OnEvroTixUserSendPhoneCodeForBindingPhone()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onEvroTixUserSendPhoneCodeForBindPhone(bindPhoneInput.value);
    }


    public void CheckBindingPhoneResult(bool isBound, string phoneNumber)
    {
        checkBindWaitingHolder.SetActive(false);
        isBindHolder.SetActive(isBound);
        notBindHolder.SetActive(!isBound);
        if (isBound)
        {
            bindPhoneNumberLabel.text = phoneNumber;
        }
    }

    public void SendPhoneCodeForBindResult()
    {
        // Starts the resend countdown; sending stays disabled until it expires or closeBindPhone
        // resets it.
        StartCoroutine(startTimer());
        buttonSendCode.isEnabled = false;
    }

    public void BindPhoneResult(bool bindResult)
    {
        GameCenter.WINDOW.LoadingEnd();
        // Success re-requests the bind status so the panel can switch views; failure only clears
        // the captcha field.
        if (bindResult)
        {
            GameCenter.onEvrotixUserGetPhoneBindStatus();
        }
        else
        {
            bindPhoneCaptchaInput.value = string.Empty;
        }
    }

    /// <summary>
    /// 300 means idle: CorrectInput enables sending only at exactly this value, and any lower value
    /// means a countdown is running or has ended.
    /// </summary>
    private int reSendTime = 300;
    IEnumerator startTimer()
    {
        // Ticks once per second; timesUpdate decrements before displaying, so the first label
        // reads 299 and the loop stops after the tick that reaches -1.
        while (reSendTime >= 0)
        {
            timesUpdate();
            yield return new WaitForSeconds(1);
        }
    }
    void timesUpdate()
    {
        reSendTime--;
        // With the panel open, reaching -1 re-enables sending and restores 300. With the panel
        // hidden, the counter stays at -1 when the loop ends, until closeBindPhone resets it.
        if (bindPhoneHolder.activeSelf)
        {
            if (reSendTime >= 0)
            {
                bindPhoneCodeLabel.text = reSendTime.ToString() + "秒";
            }
            else
            {
                buttonSendCode.isEnabled = true;
                bindPhoneCodeLabel.text = "发送验证码";
                StopAllCoroutines();
                reSendTime = 300;
            }
        }
    }
}
