/*
 * Registers itself as the global GameCenter window as soon as it starts.
 */
using UnityEngine;

public class BankWindowControl : WindowControl
{
  private void Start() => GameCenter.WINDOW = this;

  private void Update()
  {
  }
}
