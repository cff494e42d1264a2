using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message box every part of the game uses through GameCenter.ALERT. One box shows at a time;
/// a box asked for while another shows waits its turn. The shown box's texts are kept in the
/// public fields and written to the log; OnOk and OnCancel are what its buttons call. A warning
/// box has only the OK button.
/// </summary>
public class AlertBox : MonoBehaviour
{
    public bool isShowing;
    public string title;
    public string content;
    public string okText;

    private class Box
    {
        public string title;
        public string content;
        public string okText;
        public string cancelText;
        public bool hasCancel;
        public System.Action onOk;
        public System.Action onCancel;
    }

    private Box nowBox;
    private Queue<Box> waitingBoxes = new Queue<Box>();

    void Awake()
    {
        GameCenter.ALERT = this;
        DontDestroyOnLoad(gameObject);
    }

    public void CreatAlertBox(string content, AlertWindowOnActionDelegate onOk, string title, string okText = null, string cancelText = null, AlertWindowOnActionDelegate onCancel = null)
    {
        Box box = new Box();
        box.content = content;
        box.title = title;
        box.okText = okText ?? "确定";
        box.cancelText = cancelText ?? "取消";
        box.hasCancel = true;
        box.onOk = onOk == null ? null : new System.Action(onOk);
        box.onCancel = onCancel == null ? null : new System.Action(onCancel);
        addBox(box);
    }

    public void CreatWarningBox(string content, OnActionDelegate onOk, string title, string okText = null)
    {
        Box box = new Box();
        box.content = content;
        box.title = title;
        box.okText = okText ?? "确定";
        box.hasCancel = false;
        box.onOk = onOk == null ? null : new System.Action(onOk);
        addBox(box);
    }

    /// <summary>
    /// The OK button: closes the box, then runs its OK action.
    /// </summary>
    public void OnOk()
    {
        if (nowBox != null)
        {
            closeBox(nowBox.onOk);
        }
    }

    /// <summary>
    /// The cancel button (a warning box has none, so this does nothing there).
    /// </summary>
    public void OnCancel()
    {
        if (nowBox != null && nowBox.hasCancel)
        {
            closeBox(nowBox.onCancel);
        }
    }

    private void addBox(Box box)
    {
        waitingBoxes.Enqueue(box);
        if (nowBox == null)
        {
            showNext();
        }
    }

    private void closeBox(System.Action action)
    {
        nowBox = null;
        isShowing = false;
        Debug.Log("[ALERT] Closed: " + title);
        if (action != null)
        {
            action();
        }
        if (nowBox == null)
        {
            showNext();
        }
    }

    private void showNext()
    {
        if (waitingBoxes.Count == 0)
        {
            return;
        }
        nowBox = waitingBoxes.Dequeue();
        isShowing = true;
        title = nowBox.title;
        content = nowBox.content;
        okText = nowBox.okText;
        Debug.Log("[ALERT] " + title + " : " + content + " [" + okText + "]" + (nowBox.hasCancel ? " [" + nowBox.cancelText + "]" : string.Empty));
    }
}
