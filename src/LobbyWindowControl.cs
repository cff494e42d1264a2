/*
 * Lobby window controller: it registers with GameCenter, opens and closes the lobby's panels, and
 * routes refresh results to whichever panel is showing. Most open methods call the base
 * openWindow, activate the panel, start a pop-in scale from one tenth over 0.3 seconds, and then
 * ask GameCenter for that panel's data. Close methods call closeWindow and deactivate the panel.
 * OnRefreshSpecial receives results keyed by WindowType with loosely typed arguments and drops any
 * result whose target panel is hidden.
 */
using UnityEngine;

public class LobbyWindowControl : WindowControl
{
  public WindowBag windowBag;
  public WindowPVP windowPVP;
  public WindowMail windowMail;
  public WindowRank windowRank;
  public WindowFriend windowFriend;
  public WindowMart windowMart;
  public WindowEvent windowEvent;
  public GameObject service;
  public GameObject copyRight;

  private void Start()
  {
    GameCenter.RegistUIWindow(this);
    this.copyRight.SetActive(GameCenter.IsNowBranch(BranchIdentifier.EvroTix));
  }

  private void Update()
  {
  }

  /// <summary>
  /// Closes both PVP sub-views before hiding the PVP panel itself.
  /// </summary>
  public override void ResetWindowActive()
  {
    this.windowPVP.ClosePVPFast();
    this.windowPVP.ClosePVPGrand();
    this.windowPVP.gameObject.SetActive(false);
  }

  /// <summary>
  /// list carries each case's arguments by position and is cast without checks, so callers must
  /// pass exactly the types each case reads, for example a bool at list[0] for MailBox.
  /// </summary>
  public override void OnRefreshSpecial(WindowType type, params object[] list)
  {
    switch (type)
    {
      case WindowType.MailBox:
        if (!this.windowMail.gameObject.activeSelf)
          break;
        this.windowMail.UpdateMail(true, (bool) list[0]);
        break;
      case WindowType.RecordBox:
        if (!this.windowMail.gameObject.activeSelf)
          break;
        // RecordBox goes to the mail window as well, since that window holds both the mail tab and
        // the give-record tab.
        this.windowMail.UpdateRecord((GiveRecorderInfo[]) list[0]);
        break;
      case WindowType.BagWindow:
        if (!this.windowBag.gameObject.activeSelf)
          break;
        this.windowBag.UpdateItems();
        this.windowBag.UpdateUserInfo();
        break;
      case WindowType.TopBoardDayBox:
        if (!this.windowRank.gameObject.activeSelf)
          break;
        // TopBoardDayBox expects the day type at list[0], the board entries at list[1] and a
        // single entry at list[2], in that order.
        this.windowRank.UpdateItems((TopBoardDayType) list[0], (TopBoardInfo[]) list[1], (TopBoardInfo) list[2]);
        break;
      case WindowType.FriendWindow:
        if (!this.windowFriend.gameObject.activeSelf)
          break;
        // list[0] is a view type, and each update applies only when it matches the tab the friend
        // window currently shows, so a result for another tab is dropped.
        if ((int) list[0] == (int) FriendViewType.Friend && (int) list[0] == (int) this.windowFriend.type)
          this.windowFriend.UpdateFriend((FriendInfo[]) list[1]);
        if ((int) list[0] == (int) FriendViewType.Request && (int) list[0] == (int) this.windowFriend.type)
          this.windowFriend.UpdateRequest((RequestInfo[]) list[1]);
        if ((int) list[0] == (int) FriendViewType.Message && (int) list[0] == (int) this.windowFriend.type)
          this.windowFriend.UpdateMessage(true, (bool) list[1]);
        // ItemBox carries no data argument; a matching view type only triggers UpdateItems.
        if ((int) list[0] != (int) FriendViewType.ItemBox || (int) list[0] != (int) this.windowFriend.type)
          break;
        this.windowFriend.UpdateItems();
        break;
      case WindowType.PVPFastWindow:
        if (!this.windowPVP.gameObject.activeSelf)
          break;
        // Any PVPFastWindow refresh closes the fast mode's wait-to-join view.
        this.windowPVP.pvpfast.CloseWaitJoinPVP();
        break;
      case WindowType.PVPGrandWindow:
        // PVPGrandWindow refreshes are accepted but change nothing here.
        break;
      case WindowType.MartWindow:
        if (!this.windowMart.gameObject.activeSelf)
          break;
        this.windowMart.UpdateItems();
        break;
      case WindowType.BindPhoneWindow:
        // Bind-phone results go to the bag panel, with the result flag at list[0] and a string at
        // list[1].
        if (!this.windowBag.gameObject.activeSelf)
          break;
        this.windowBag.CheckBindingPhoneResult((bool) list[0], (string) list[1]);
        break;
      case WindowType.ShopWindow:
        if (!this.windowShop.gameObject.activeSelf)
          break;
        this.windowShop.UpdateItems();
        // LoadingEnd is reached only when the shop is visible and has just been refreshed.
        GameCenter.WINDOW.LoadingEnd();
        break;
      case WindowType.EventsWindow:
        if (!this.windowEvent.gameObject.activeSelf)
          break;
        // Passes false, whereas openWindowEvent passes its own isNotic argument.
        this.windowEvent.RefreshEventStatus(false);
        break;
    }
  }

  public override void OnOpenWindowSpecial(WindowType type, params object[] list)
  {
  }

  /// <summary>
  /// Public pass-through so other code can refresh the bag items without holding windowBag.
  /// </summary>
  public void UpdateItems() => this.windowBag.UpdateItems();

  public override void UpdateUserInfo() => this.windowBag.UpdateUserInfo();

  public override void UpdatePvpSignUpUserCount(int count)
  {
    // Sign-up count updates are ignored while the PVP panel is hidden.
    if (!this.windowPVP.gameObject.activeSelf)
      return;
    this.windowPVP.pvpfast.UpdatePvpSignUpUserCount(count);
  }

  public override void ResultForPVPGrandInfo(PvpGrandQueryInfo info) => this.windowPVP.ResultForPVPGrandInfo(info);

  public override void ResultForModifyLoginPass() => this.windowBag.CloseChangePass();

  public override void SendPhoneCodeForBindResult()
  {
    // The code result is forwarded only while the bag's bind-phone holder is active.
    if (!this.windowBag.bindPhoneHolder.activeSelf)
      return;
    this.windowBag.SendPhoneCodeForBindResult();
  }

  public override void BindPhoneResult(bool bindResult) => this.windowBag.BindPhoneResult(bindResult);

  public void openWindowBag()
  {
    this.openWindow();
    this.windowBag.gameObject.SetActive(true);
    // GameCenter is told about the OpenBag task action on every open, before the tween starts.
    GameCenter.onUserNotifyAction(UserTaskAction.OpenBag);
    iTween.ScaleFrom(this.windowBag.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    if (!this.windowBag.gameObject.activeSelf)
      return;
    // User info is filled before the items, and both run after the panel is activated.
    this.windowBag.UpdateUserInfo();
    this.UpdateItems();
  }

  public void closeWindowBag()
  {
    this.closeWindow();
    this.windowBag.gameObject.SetActive(false);
  }

  public void openWindowPVP()
  {
    this.openWindow();
    this.windowPVP.gameObject.SetActive(true);
    iTween.ScaleFrom(this.windowPVP.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
  }

  public void closeWindowPVP()
  {
    this.closeWindow();
    this.windowPVP.gameObject.SetActive(false);
  }

  /// <summary>
  /// Opens the PVP panel straight into fast mode, with no scale animation.
  /// </summary>
  public void openPVPFast()
  {
    this.openWindow();
    this.windowPVP.gameObject.SetActive(true);
    if (!this.windowPVP.gameObject.activeSelf)
      return;
    this.windowPVP.OpenPVPFastWithoutEffect();
  }

  /// <summary>
  /// Same as openPVPFast, but straight into grand mode.
  /// </summary>
  public void openPVPGrand()
  {
    this.openWindow();
    this.windowPVP.gameObject.SetActive(true);
    if (!this.windowPVP.gameObject.activeSelf)
      return;
    this.windowPVP.OpenPVPGrandWithoutEffect();
  }

  public void openWindowMail()
  {
    this.openWindow();
    this.windowMail.gameObject.SetActive(true);
    iTween.ScaleFrom(this.windowMail.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    if (!this.windowMail.gameObject.activeSelf)
      return;
    // The data requested depends on which tab the mail window shows: the mail tab is updated
    // directly, while the record tab asks GameCenter for the give record.
    if (this.windowMail.type == WindowType.MailBox)
      this.windowMail.UpdateMail(false, false);
    if (this.windowMail.type != WindowType.RecordBox)
      return;
    GameCenter.onUserGetGiveRecorder();
  }

  public void closeWindowMail()
  {
    this.closeWindow();
    this.windowMail.gameObject.SetActive(false);
  }

  public void openWindowRank()
  {
    this.openWindow();
    this.windowRank.gameObject.SetActive(true);
    iTween.ScaleFrom(this.windowRank.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    if (!this.windowRank.gameObject.activeSelf)
      return;
    // Requests the top list for the rank window's current view type on every open.
    GameCenter.onUserGetTopDayList(this.windowRank.viewType);
  }

  public void closeWindowRank()
  {
    this.closeWindow();
    this.windowRank.gameObject.SetActive(false);
  }

  public void openWindowFriend()
  {
    this.openWindow();
    this.windowFriend.gameObject.SetActive(true);
    iTween.ScaleFrom(this.windowFriend.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    if (!this.windowFriend.gameObject.activeSelf)
      return;
    // Requests the friend list from GameCenter each time the window opens.
    GameCenter.onUserGetFriendList(false);
  }

  public void closeWindowFriend()
  {
    this.closeWindow();
    this.windowFriend.gameObject.SetActive(false);
  }

  public void openWindowService()
  {
    this.openWindow();
    this.service.SetActive(true);
    iTween.ScaleFrom(this.service, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
  }

  public void closeWindowService()
  {
    this.closeWindow();
    this.service.SetActive(false);
  }

  public void openWindowMart()
  {
    this.openWindow();
    this.windowMart.gameObject.SetActive(true);
    iTween.ScaleFrom(this.windowMart.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
  }

  public void closeWindowMart()
  {
    this.closeWindow();
    this.windowMart.gameObject.SetActive(false);
  }

  public void openWindowEvent(bool isNotic = false)
  {
    // Returns early if the event panel is already showing, so a repeat call does not call
    // openWindow again or restart the animation.
    if (this.windowEvent.gameObject.activeSelf)
      return;
    this.openWindow();
    this.windowEvent.gameObject.SetActive(true);
    iTween.ScaleFrom(this.windowEvent.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    this.windowEvent.RefreshEventStatus(isNotic);
  }

  public void closeWindowEvent()
  {
    // Resets the event view and buttons before hiding the panel, and calls closeWindow last.
    this.windowEvent.ResetViewType();
    this.windowEvent.ResetButtons();
    this.windowEvent.gameObject.SetActive(false);
    this.closeWindow();
  }

  /// <summary>
  /// Same reset and hide as closeWindowEvent, but without calling closeWindow.
  /// </summary>
  public void closeEvent()
  {
    this.windowEvent.ResetViewType();
    this.windowEvent.ResetButtons();
    this.windowEvent.gameObject.SetActive(false);
  }
}
