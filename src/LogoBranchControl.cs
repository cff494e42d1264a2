/*
 * Shows the branch's login logo, loaded through GameCenter.PS by its image id and made
 * pixel-perfect, or hides the logo when no id is set.
 */
using UnityEngine;

public class LogoBranchControl : MonoBehaviour
{
  public UITexture logo;

  private void Start()
  {
    if (GameCenter.NowBranchSetting.displaySetting.loginImageId != null)
    {
      this.logo.gameObject.SetActive(true);
      this.logo.mainTexture = GameCenter.PS.GetLoginLogo(GameCenter.NowBranchSetting.displaySetting.loginImageId);
      this.logo.MakePixelPerfect();
    }
    else
      this.logo.gameObject.SetActive(false);
  }

  private void Update()
  {
  }
}
