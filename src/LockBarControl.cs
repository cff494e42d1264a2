/*
 * Drives a filled sprite from the screen height of a locked fish: each frame it maps the centre of
 * the fish's collider into this bar's local space and turns the height into a fill amount.
 */
using System;
using UnityEngine;

public class LockBarControl : MonoBehaviour
{
  private FishControl fc;
  private UISprite sp;

  public void setLockFish(FishControl _fc)
  {
    // Carries on only when no fish is set or the new one differs from the current one; the bar is
    // shown for a fish and hidden for null.
    if (!(this.fc != null && !this.fc.Equals(_fc) || this.fc == null))
      return;
    this.fc = _fc;
    if (_fc != null)
      this.gameObject.SetActive(true);
    else
      this.gameObject.SetActive(false);
  }

  private void Start() => this.sp = this.GetComponent<UISprite>();

  private void Update()
  {
  }

  private void LateUpdate()
  {
    Vector3 center = this.fc.gameObject.GetComponent<BoxCollider>().bounds.center;
    Vector3 screenPoint = Camera.main.WorldToScreenPoint(center);
    Vector3 localPosition = this.transform.InverseTransformPoint(UICamera.mainCamera.ScreenToWorldPoint(screenPoint));
    // The height is snapped down to a multiple of 79, reduced by one more step, floored at 0 and
    // divided by 1500; for example |y| = 400 gives 400 - 5 - 79 = 316, a fill of about 0.21.
    float height = Mathf.Abs(localPosition.y) % 79f;
    height = Mathf.Abs(localPosition.y) - height - 79f;
    if (height < 0.0f)
      height = 0.0f;
    this.sp.fillAmount = height / 1500f;
  }
}
