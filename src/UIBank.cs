/*
 * Drives the bank screen. Start registers the component as GameCenter.UIBANK, shows the user's
 * name, VIP tag and avatar, disables every action button and selects the withdrawal tab.
 * CorrectInput re-checks the inputs and enables buttons. The deposit, withdrawal and password
 * handlers forward to GameCenter and clear their fields. The loading indicator started by deposit
 * and withdrawal is ended in ShowCounter.
 */
using UnityEngine;

public class UIBank : MonoBehaviour
{
    public UILabel userNameLabel;
    public UISprite userIcon;
    public UISprite vipTag;

    public UILabel coinLabel;
    public UILabel bankCoinLabel;
    public UILabel bankCoinInViewLabel;

    public UIToggle depositTog;
    public UIToggle withdrawalTog;

    public UIInput depositCoinInput;
    public UIInput withdrawalSecondPassInput;
    public UIInput withdrawalCoinInput;

    public UIButton buttonDeposit;
    public UIButton buttonWithdrawal;

    public GameObject passHolder;
    public UIInput passwordInput;
    public UIInput passwordInputRepeat;
    public UIButton buttonChangePass;

    // Use this for initialization
    void Start()
    {
        GameCenter.UIBANK = this;
        UserData ud = GameCenter.NowUser;
        userNameLabel.text = ud.userNickname;
        vipTag.spriteName = "VIP" + ud.vipLevel;
        // Avatar id 0 gives "head-01", while id 9 gives "head-010".
        userIcon.spriteName = "head-0" + (ud.userAvatorId + 1);
        
        // These stay disabled until CorrectInput finds valid input.
        buttonDeposit.isEnabled = false;
        buttonWithdrawal.isEnabled = false;
        buttonChangePass.isEnabled = false;

        withdrawalTog.value = true;

    }

    public void SetUserAssets(int _coin, int _bankCoin)
    {
        coinLabel.text = _coin.ToString();
        bankCoinLabel.text = _bankCoin.ToString();
        bankCoinInViewLabel.text = _bankCoin.ToString();
    }
    public void ShowSecondPassChange()
    {
        passHolder.SetActive(true);
    }

    void closeChangeSecondPass()
    {
        passHolder.SetActive(false);
        passwordInput.value = string.Empty;
        passwordInputRepeat.value = string.Empty;
    }

    public void ShowCounter(bool showWithdrawal)
    {
        if (showWithdrawal)withdrawalTog.value = true;
        else depositTog.value = true;

        GameCenter.WINDOW.LoadingEnd();
    }

    public void CorrectInput()
    {
        // 华丽的输入修正...防止输入0开头的数字。不过他占CPU了。看看有没更好的解决方案
        if (depositCoinInput.value.Length > 0 && depositCoinInput.value.Substring(0, 1) == "0")
            depositCoinInput.value = string.Empty;
        // Any value starting with "0" is cleared whole, so "0500" becomes empty and the parse
        // below never sees a leading zero.
        if (withdrawalCoinInput.value.Length > 0 && withdrawalCoinInput.value.Substring(0, 1) == "0")
            withdrawalCoinInput.value = string.Empty;

        // int.Parse assumes the field holds only digits that fit an int. Deposit and withdrawal
        // both need at least 1000, and withdrawal also needs a second password of 6 or more
        // characters.
        buttonDeposit.isEnabled = depositCoinInput.value.Length > 0 && int.Parse(depositCoinInput.value) >= 1000 ? true : false;
        buttonWithdrawal.isEnabled = withdrawalCoinInput.value.Length > 0 && int.Parse(withdrawalCoinInput.value) >= 1000 && withdrawalSecondPassInput.value.Length >= 6 ? true : false;

        // This only checks that both entries have at least 6 characters; whether they match is
        // checked in OnUserChangeSecondPass.
        buttonChangePass.isEnabled = (passwordInput.value.Length > 5 && passwordInputRepeat.value.Length>5) ? true : false;
    }

    public void OnUserChangeSecondPass()
    {
        if (passwordInput.value.Length < 6)
        {
            registerWrongInfo("信息错误，密码长度不足6位！");
            return;
        }

        if (passwordInput.value != passwordInputRepeat.value)
        {
            registerWrongInfo("信息错误，新密码输入不一致！");
            return;
        }

        // The panel is closed and its fields cleared only after both checks pass, so a rejected
        // entry stays on screen to be corrected.
        GameCenter.onUserForceChangeBankPassword(passwordInput.value);
        closeChangeSecondPass();
    }

    public void OnUserBankDeposit()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onUserBankDeposit(int.Parse(depositCoinInput.value));
        depositCoinInput.value = string.Empty;
        // The button stays off until CorrectInput sees a new valid amount.
        buttonDeposit.isEnabled = false;
    }

    public void OnUserBankDraw()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onUserBankDraw(int.Parse(withdrawalCoinInput.value), withdrawalSecondPassInput.value);
        withdrawalCoinInput.value = string.Empty;
        withdrawalSecondPassInput.value = string.Empty;
        buttonWithdrawal.isEnabled = false;
    }

    void registerWrongInfo(string text)
    {
        GameCenter.ALERT.CreatWarningBox(text, null, "提示", "确定");
    }

    public void ExitBank()
    {
        GameCenter.onUserLeaveBank();
    }
}
