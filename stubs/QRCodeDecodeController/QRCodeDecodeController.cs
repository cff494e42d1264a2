// Stand-in for the QRCodeDecodeController camera scanner: our own small replacement written from
// the callers in src/. There is no camera: the host delivers a scanned text with Deliver(text).
// Reset() starts (or restarts) scanning, StopWork() stops it; a delivered text raises
// onQRScanFinished only while scanning, and a scan ends the scanning until the next Reset().
using UnityEngine;

public class QRCodeDecodeController : MonoBehaviour
{
    public delegate void QRScanFinished(string str);

    public event QRScanFinished onQRScanFinished;

    private bool working = false;

    public void Reset()
    {
        working = true;
    }

    public void StopWork()
    {
        working = false;
    }

    /// <summary>
    /// The host's hand: the camera has read `text`.
    /// </summary>
    public void Deliver(string text)
    {
        if (!working)
            return;
        working = false;
        if (onQRScanFinished != null)
            onQRScanFinished(text);
    }
}
