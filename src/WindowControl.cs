/*
 * Central UI window manager that registers itself with GameCenter in Start. Opening a panel
 * activates the shared holder and the panel, then scales the panel in from a tenth of its size
 * over 0.3 s. Closing hides the panel and the holder. isShowingUpgrade and isShowingBattery record
 * which panel was open before the shop, so CloseShop can return to it. The virtual hooks are empty
 * here, so subclasses can handle extra window types and account or PVP results. The class also
 * toggles a loading overlay and forwards text to WorldMessage when one is assigned.
 */
using UnityEngine;
using DG.Tweening;

public class WindowControl : MonoBehaviour
{
    public GameObject holder;

    public WindowUpgrade windowUpgrade;
    public WindowShop windowShop;
    public WindowSetting windowSetting;
    public WindowBattery windowBattery;

    public WorldMessage worldMessage;
    public GameObject loading;
    public UILabel loadingTipLabel;

    /// <summary>
    /// Set only by OnInit and invoked by UpgradeBattery. If OnInit was never called, the event is
    /// null and UpgradeBattery throws NullReferenceException.
    /// </summary>
    private event UpgrdeWindowUpgrade _Upgrade;

    void Start()
    {
        GameCenter.RegistUIWindow(this);
    }

    void Update()
    {

    }

    public void OnInit(UpgrdeWindowUpgrade upgrade)
    {
        // Plain assignment replaces any handler set earlier rather than adding to it.
        _Upgrade = upgrade;
    }

    /// <summary>
    /// Each known panel is refreshed only while it is active, so refreshing a hidden window costs
    /// nothing. Any other type falls through to OnRefreshSpecial.
    /// </summary>
    public virtual void OnRefresh(WindowType type)
    {
        switch(type)
        {
            case WindowType.UpgradeWindow:
                {
                    if(windowUpgrade.gameObject.activeSelf)
                    {
                        windowUpgrade.UpgradeEffect();
                    }
                    break;
                }
            case WindowType.ShopWindow:
                {
                    if (windowShop.gameObject.activeSelf)
                    {
                        windowShop.UpdateVipInfo();
                    }
                    break;
                }
            case WindowType.BatteryManager:
                {
                    if(windowBattery.gameObject.activeSelf)
                    {
                        windowBattery.UpdateBatteryState();
                    }
                    break;
                }
            default:
                {
                    OnRefreshSpecial(type);
                    break;
                }
        }
    }

    /// <summary>
    /// Only UpgradeWindow is handled here; other types do nothing unless a subclass overrides this
    /// method.
    /// </summary>
    public virtual void OnOpenWindow(WindowType type, params object[] list)
    {
        switch(type)
        {
            case WindowType.UpgradeWindow:
                {
                    openWindowUpgrade();
                    break;
                }
        }
    }

    public virtual void OnRefreshSpecial(WindowType type, params object[] list)
    {
        switch(type)
        {
            
        }
    }

    public virtual void OnOpenWindowSpecial(WindowType type, params object[] list)
    {
        switch(type)
        {
            
        }
    }

    public void openWindow()
    {
        // The holder is shared by every panel, so any close path that calls closeWindow hides all
        // of them.
        holder.SetActive(true);
    }

    /// <summary>
    /// Checked by CloseShop to decide whether to restore the upgrade panel.
    /// </summary>
    bool isShowingUpgrade = false;
    public void openWindowUpgrade()
    {
        openWindow();
        windowUpgrade.gameObject.SetActive(true);
        isShowingUpgrade = true;
        
        // ScaleFrom starts the panel at one tenth of its current scale and grows it back,
        // overshooting slightly because of easeOutBack.
        iTween.ScaleFrom(windowUpgrade.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        windowUpgrade.UpdateUpgradeItems();
    }

    public void openWindowSetting()
    {
        openWindow();
        windowSetting.gameObject.SetActive(true);

        windowSetting.CheckSoundSetting();

        iTween.ScaleFrom(windowSetting.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void closeWindowSetting()
    {
        windowSetting.gameObject.SetActive(false);
        
        closeWindow();
    }

    public void closeWindow()
    {
        holder.SetActive(false);
    }

    public void closeWindowUpgrade()
    {
        windowUpgrade.gameObject.SetActive(false);

        isShowingUpgrade = false;

        closeWindow();
    }
    
    #region Shop

    public void OpenShopCoin()
    {
        openShop(ShopViewType.Coin);
    }

    public void OpenShopDiamond()
    {
        openShop(ShopViewType.Diamond);
    }

    public void OpenShopVip()
    {
        openShop(ShopViewType.Vip);
    }

    public void OpenShopPackage()
    {
        openShop(ShopViewType.Package);
    }

    void openShop(ShopViewType type)
    {
        // The upgrade and battery panels are hidden, but their flags stay set, so CloseShop can
        // bring the right one back.
        windowUpgrade.gameObject.SetActive(false);
        windowBattery.gameObject.SetActive(false);
        ResetWindowActive();
        // If the shop is already active, nothing below runs, so the requested view type is not
        // applied to the open shop.
        if (!windowShop.gameObject.activeSelf)
        {
            openWindow();
            windowShop.gameObject.SetActive(true);
            iTween.ScaleFrom(windowShop.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

            windowShop.showViewType = type;

            // Shows the loading overlay before asking GameCenter for market goods.
            GameCenter.WINDOW.LoadingStart();

            GameCenter.onEvroTixUserChargeUnionGoodsRequestMarket();
        }
    }

    public virtual void ResetWindowActive()
    {

    }

    public void CloseShop()
    {
        windowShop.CloseShop();
        windowShop.gameObject.SetActive(false);
        // Upgrade takes precedence when both flags are set. The holder is closed only when neither
        // panel needs restoring.
        if (isShowingUpgrade)
        {
            windowUpgrade.gameObject.SetActive(true);
        }
        else if (isShowingBattery)
        {
            windowBattery.gameObject.SetActive(true);
        }
        else
        {
            closeWindow();
        }
    }

    #endregion

    #region Battery

    /// <summary>
    /// Set by OpenBattery and cleared only by CloserBattery. CloseShop reads it to restore the
    /// battery panel.
    /// </summary>
    bool isShowingBattery = false;

    public void OpenBattery()
    {
        openWindow();
        windowBattery.gameObject.SetActive(true);
        isShowingBattery = true;
        iTween.ScaleFrom(windowBattery.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void CloserBattery()
    {
        windowBattery.gameObject.SetActive(false);
        isShowingBattery = false;
        closeWindow();
    }

    public void UpgradeBattery()
    {
        // Invokes whatever handler OnInit supplied.
        _Upgrade();
    }

    #endregion

    #region Loading

    public void LoadingStart()
    {
        loading.SetActive(true);
    }

    public void LoadingEnd()
    {
        // Clears the tip so the next loading screen does not show a stale message.
        loadingTipLabel.text = string.Empty;
        loading.SetActive(false);
    }

    public bool IsOnLoading()
    {
        // The overlay's own active state is the only record of whether loading is in progress.
        return loading.activeSelf;
    }

    public void SetLoadingTip(string text)
    {
        // Wraps the tip in parentheses, so "Connecting" is shown as "(Connecting)".
        loadingTipLabel.text = "(" + text + ")";
    }

    #endregion

    #region Worldmessage

    public void OnWorldSpeaker(string text)
    {
        // The message panel is optional; without one, messages are dropped.
        if(worldMessage != null)
        {
            worldMessage.PlayerMessage(text);
        }
    }

    public void OnBroadcast(string text)
    {
        if(worldMessage != null)
        {
            worldMessage.SystemMessage(text);
        }
    }

    public void OnScreenBarrage(string userName, int type, IdWithCount item, string desc = null)
    {
        if(worldMessage != null)
        {
            worldMessage.addGetInfo(userName, type, item, desc);
        }
    }

    #endregion

    #region ResetScanCodeCam

    public void ResetScanCodeCam()
    {
        // Stops the QR scanner only when both the lobby and its scan controller exist.
        if (GameCenter.UILOBBY != null && GameCenter.UILOBBY.codeScan.e_qrController != null)
            GameCenter.UILOBBY.codeScan.e_qrController.StopWork();
    }

    #endregion



    /// <summary>
    /// Empty default hooks for server results; subclasses override the ones they need.
    /// </summary>
    public virtual void UpdatePvpSignUpUserCount(int count)
    { }

    public virtual void ResultForPVPGrandInfo(
        PvpGrandQueryInfo info)
    { }

    public virtual void UpdateUserInfo()
    { }

    public virtual void ResultForModifyLoginPass()
    { }

    public virtual void SendPhoneCodeForBindResult()
    { }

    public virtual void BindPhoneResult(bool bindResult)
    { }
}
