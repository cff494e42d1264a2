/*
 * Game-scene window controller that registers with GameCenter and opens or closes its chat and
 * lucky-draw panels. Each open calls the base openWindow, activates the panel, and scales it up
 * from a tenth of its size over 0.3 seconds with an ease-out-back curve. Each close calls
 * closeWindow and then deactivates the panel. Shop refresh results are applied only while the shop
 * panel is visible.
 */
using UnityEngine;

public class GameWindowControl : WindowControl
{
  public WindowLuckyDraw windowLuckyDraw;
  public WindowDrawResult windowDrawResult;
  public WindowChat windowChat;

  private void Start() => GameCenter.RegistUIWindow(this);

  private void Update()
  {
  }

  public override void ResetWindowActive()
  {
  }

  public override void OnRefreshSpecial(WindowType type, params object[] list)
  {
    switch (type)
    {
      case WindowType.ShopWindow:
        // If the shop panel is hidden the refresh is dropped, and LoadingEnd is not called from
        // here either.
        if (!this.windowShop.gameObject.activeSelf)
          break;
        this.windowShop.UpdateItems();
        GameCenter.WINDOW.LoadingEnd();
        break;
    }
  }

  public override void OnOpenWindowSpecial(WindowType type, params object[] list)
  {
  }

  public void openWindowChat()
  {
    this.openWindow();
    this.windowChat.gameObject.SetActive(true);
    iTween.ScaleFrom(this.windowChat.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
  }

  public void openWindowLuckyDraw()
  {
    this.openWindow();
    this.windowLuckyDraw.gameObject.SetActive(true);
    iTween.ScaleFrom(this.windowLuckyDraw.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    // The lucky-draw content is shown after the panel is activated and its scale tween has
    // started.
    this.windowLuckyDraw.ShowLuckDraw();
  }

  public void closeWindowChat()
  {
    this.closeWindow();
    this.windowChat.gameObject.SetActive(false);
  }

  public void closeWindowLuckyDraw()
  {
    this.closeWindow();
    this.windowLuckyDraw.gameObject.SetActive(false);
  }

  /// <summary>
  /// Only passes the drawn item to the result panel and does not go through openWindow.
  /// </summary>
  public void openWindowResult(IdWithCount iwc) => this.windowDrawResult.ShowResult(iwc);
}
