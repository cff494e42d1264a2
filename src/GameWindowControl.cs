using UnityEngine;

/// <summary>
/// In-game window set: chat, lucky draw, draw result and shop.
/// </summary>
public class GameWindowControl : WindowControl
{
  public WindowLuckyDraw windowLuckyDraw;
  public WindowDrawResult windowDrawResult;
  public WindowChat windowChat;

  private void Start() => GameCenter.RegistUIWindow((WindowControl) this);

  private void Update()
  {
  }

  /// <summary>
  /// Nothing needs resetting here.
  /// </summary>
  public override void ResetWindowActive()
  {
  }

  public override void OnRefreshSpecial(WindowType type, params object[] list)
  {
    switch (type)
    {
      // A shop refresh is applied only while the shop is open, and only then is the loading
      // indicator ended.
      case WindowType.ShopWindow:
        if (!((Component) this.windowShop).gameObject.activeSelf)
          break;
        this.windowShop.UpdateItems();
        GameCenter.WINDOW.LoadingEnd();
        break;
    }
  }

  public override void OnOpenWindowSpecial(WindowType type, params object[] list)
  {
  }

  /// <summary>
  /// Every open follows the same pattern. The shared openWindow step runs first, then the window is
  /// activated and scaled in from 1/10 size over 0.3 s with easeOutBack.
  /// </summary>
  public void openWindowChat()
  {
    this.openWindow();
    ((Component) this.windowChat).gameObject.SetActive(true);
    iTween.ScaleFrom(((Component) this.windowChat).gameObject, iTween.Hash((object) "scale", (object) (Vector3.one / 10f), (object) "time", (object) 0.3f, (object) "easetype", (object) iTween.EaseType.easeOutBack));
  }

  public void openWindowLuckyDraw()
  {
    this.openWindow();
    ((Component) this.windowLuckyDraw).gameObject.SetActive(true);
    iTween.ScaleFrom(((Component) this.windowLuckyDraw).gameObject, iTween.Hash((object) "scale", (object) (Vector3.one / 10f), (object) "time", (object) 0.3f, (object) "easetype", (object) iTween.EaseType.easeOutBack));
    // Called after activation so the window's content is filled while it is visible.
    this.windowLuckyDraw.ShowLuckDraw();
  }

  public void closeWindowChat()
  {
    this.closeWindow();
    ((Component) this.windowChat).gameObject.SetActive(false);
  }

  public void closeWindowLuckyDraw()
  {
    this.closeWindow();
    ((Component) this.windowLuckyDraw).gameObject.SetActive(false);
  }

  /// <summary>
  /// Shows the result without calling openWindow.
  /// </summary>
  public void openWindowResult(IdWithCount iwc) => this.windowDrawResult.ShowResult(iwc);
}
