/*
 * Runs the QR scan panel. Opening it shows the holder and resets the decoder and its UI, and each
 * scan result is checked for a fixed prefix. Results with the prefix pass their payload to the
 * lobby, and any other result resets the decoder so scanning goes on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QRCodeScan : MonoBehaviour
{
  public QRCodeDecodeController e_qrController;
  public Text UiText;
  public GameObject resetBtn;
  public GameObject scanLineObj;
  public GameObject holder;

  private void Start()
  {
    if (!(this.e_qrController != null))
      return;
    // Subscribes once in Start, so without a controller assigned at that point no scan results
    // arrive.
    this.e_qrController.onQRScanFinished += new QRCodeDecodeController.QRScanFinished(this.qrScanFinished);
  }

  private void Update()
  {
  }

  public void OpenQRCode()
  {
    this.holder.gameObject.SetActive(true);
    this.Reset();
  }

  public void CloseQRCode() => this.holder.gameObject.SetActive(false);

  public void OpenUrl() => Application.OpenURL("http://www.rules.example/sm3drule/pace.html");

  private void qrScanFinished(string dataText)
  {
    if (dataText.StartsWith("EVROTIX:"))
    {
      // 8 is the length of the prefix checked above, so only the payload after it is passed on.
      string data = dataText.Substring(8);
      GameCenter.UILOBBY.QRcodeFinishResult(data);
    }
    else
    {
      if (!(this.e_qrController != null))
        return;
      // An unrecognised code shows nothing to the user; only the decoder is reset.
      this.e_qrController.Reset();
    }
  }

  public void Reset()
  {
    // Each reference is null-checked on its own; Reset clears the text, hides the reset button and
    // shows the scan line.
    if (this.e_qrController != null)
      this.e_qrController.Reset();
    if (this.UiText != null)
      this.UiText.text = string.Empty;
    if (this.resetBtn != null)
      this.resetBtn.SetActive(false);
    if (!(this.scanLineObj != null))
      return;
    this.scanLineObj.SetActive(true);
  }
}
