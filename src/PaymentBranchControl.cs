/*
 * At start shows payWX and payAli and hides payApple; no branch setting is read.
 */
using UnityEngine;

public class PaymentBranchControl : MonoBehaviour
{
  public GameObject payWX;
  public GameObject payAli;
  public GameObject payApple;

  private void Start()
  {
    this.payWX.SetActive(true);
    this.payAli.SetActive(true);
    this.payApple.SetActive(false);
  }

  private void Update()
  {
  }
}
