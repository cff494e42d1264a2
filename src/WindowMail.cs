/*
 * Shows the system mailbox and a gift-record list in one window, with one detail panel shared by
 * both tabs. The mail list follows the friend window's scheme: more than four entries go to a
 * recycling manager, fewer are placed by hand, rows carry non-positive indices and a selectIndex
 * of 1 means nothing is selected, so the selected entry is infos[-selectIndex]. Clicking a row
 * highlights it and fills the detail labels and attachment slots. The claim and delete actions
 * send the selected mail's id to GameCenter.
 */
using UnityEngine;

public class WindowMail : MonoBehaviour
{
    public MailItemManager manager;
    public RecordItemManager recordManager;
    public AnnexItemManager annexManager;
    public UIScrollView scrollView;
    public UIScrollView recordScrollView;
    public UIScrollView annexScrollView;
    public UIButton buttonGetAll;
    public UIButton buttonDelAll;
    public UIButton buttonGetOne;
    public UIButton buttonDelOne;
    public UILabel buttonGetOneLabel;
    public GameObject detailHolder;
    public GameObject mailMenu;
    public UIMailItem[] items;
    public UIMailItem[] recordItems;
    public UIAnnexItem[] annexItems;

    public UIToggle toggleMail;
    public UIToggle toggleRecord;
    public UILabel nameLabel;
    public UILabel dateLabel;
    public UILabel descLabel;
    /// <summary>
    /// Active tab; the Click handlers act only when it changes.
    /// </summary>
    public WindowType type = WindowType.MailBox;

    private UIMailItem nowClickMailItem;
    private UIMailItem nowClickRecordItem;
    /// <summary>
    /// Last mail list read by UpdateMail.
    /// </summary>
    public MailInfo[] nowInfos;
	// Use this for initialization
	void Start () 
    {
        // The bulk claim and delete buttons are hidden from the start.
        buttonGetAll.gameObject.SetActive(false);
        buttonDelAll.gameObject.SetActive(false);
        for (int i = 0; i < items.Length; i++)
        {
            UIEventListener.Get(items[i].gameObject).onClick = clickShowMailDetail;
        }
        for (int i = 0; i < recordItems.Length; i++)
        {
            UIEventListener.Get(recordItems[i].gameObject).onClick = clickShowRecordDetail;
        }
	}

    public void UpdateMail(bool needRefresh = false, bool isDel = false)
    {
        // Lists system mail only. needRefresh asks for a redraw of a long list; isDel drops the
        // selection after a deletion.
        MailInfo[] infos = GameCenter.GetUserMailList(MailType.SystemMail);
        nowInfos = infos;
        if (infos.Length == 0)
        {
            scrollView.gameObject.SetActive(false);
            // Empty: the list is hidden and the detail closed, which resets selectIndex to 1.
            updateMailDetail(null);
            return;
        }
        scrollView.gameObject.SetActive(true);
        
        manager.SetMailInfo(infos);
        if (infos.Length > 4)
        {
            manager.enabled = true;
            scrollView.enabled = true;
            if (needRefresh)
            {
                if (!isDel)
                {
                    manager.RefreshAllChildren();
                    // A selection other than 1 is 0 or negative; e.g. -1 reopens infos[1] after
                    // the redraw.
                    if (manager.selectIndex != 1)
                        updateMailDetail(infos[-manager.selectIndex]);
                }
                else
                {
                    updateMailDetail(null);
                    // A row showing -infos.Length points one past the shortened list, so every row
                    // shifts up a slot before a full redraw.
                    bool rowPastEnd = false;
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items[i].nowIndex == -infos.Length)
                        {
                            rowPastEnd = true;
                        }
                    }
                    if (rowPastEnd)
                    {
                        for (int i = 0; i < items.Length; i++)
                        {
                            items[i].nowIndex += 1;
                            items[i].transform.localPosition = new Vector3(0, items[i].nowIndex * manager.itemSize, 0);
                        }
                        manager.selectIndex = 1;
                        manager.RefreshAllChildren(true);
                    }
                    else
                    {
                        manager.selectIndex = 1;
                        manager.RefreshAllChildren();

                    }
                }
            }
        }
        else
        {
            // Short list: the rest offset is restored, the manager and dragging are switched off,
            // and rows are placed at -i * itemSize with nowIndex -i.
            scrollView.transform.localPosition = new Vector3(0, 44, 0);
            scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            manager.enabled = false;
            scrollView.enabled = false;
            
            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
                items[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    items[i].gameObject.SetActive(true);
                    items[i].UpdateItem(infos[i]);
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
            if (!isDel)
            {
                if (manager.selectIndex != 1)
                    updateMailDetail(infos[-manager.selectIndex]);
            }
            else
            {
                manager.selectIndex = 1;
                updateMailDetail(null);
            }
            
        }
        // The detail panel and menu follow the final selection.
        if (manager.selectIndex == 1)
        {
            detailHolder.SetActive(false);
            mailMenu.SetActive(false);
        }
        else
        {
            detailHolder.SetActive(true);
            mailMenu.SetActive(true);
        }
    }

    public void UpdateRecord(GiveRecorderInfo[] infos)
    {
        // No records: both the list and the detail panel are hidden.
        if (infos.Length == 0)
        {
            recordScrollView.gameObject.SetActive(false);
            detailHolder.SetActive(false);
            return;
        }
        recordScrollView.gameObject.SetActive(true);
        // Same split as the mail list: more than four records go to the recycling manager, fewer
        // are placed by hand.
        if (infos.Length > 4)
        {
            recordManager.enabled = true;
            recordScrollView.enabled = true;
            recordManager.SetRecordInfo(infos);
            recordManager.RefreshAllChildren();
        }
        else
        {
            recordScrollView.transform.localPosition = new Vector3(0,44,0);
            recordScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            recordManager.enabled = false;
            recordScrollView.enabled = false;
            for (int i = 0; i < items.Length; i++)
            {
                recordItems[i].transform.localPosition = new Vector3(0, -i * recordManager.itemSize, 0);
                recordItems[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    recordItems[i].gameObject.SetActive(true);
                    recordItems[i].UpdateRecordItem(infos[i]);
                }
                else
                {
                    recordItems[i].gameObject.SetActive(false);
                }
            }
        }
        // Once a record has been clicked, its detail is refreshed from the new array at
        // -selectIndex.
        if (nowClickRecordItem != null)
        {
            updateRecordDetail(infos[-recordManager.selectIndex]);
        }
        // The detail stays visible only while a record is selected.
        detailHolder.SetActive(recordManager.selectIndex == 1 ? false : true);
    }
    void clickShowMailDetail(GameObject go)
    {
        if (nowClickMailItem != null)
        {
            nowClickMailItem.bgr.spriteName = "Popup-02";
        }
        UIMailItem item = go.GetComponent<UIMailItem>();
        nowClickMailItem = item;
        item.bgr.spriteName = "Popup-09";

        manager.selectIndex = item.GetRealIndex();
        MailInfo info =  item.GetMailInfo();
        updateMailDetail(info);
        // Unread mail is reported as read after its detail is shown.
        if (!info.isRead)
        {
            GameCenter.onUserReadMail(info.id);
        }
    }
    void clickShowRecordDetail(GameObject go)
    {
        if (nowClickRecordItem != null)
        {
            nowClickRecordItem.bgr.spriteName = "Popup-02";
        }
        // Record rows use UIMailItem too; the highlight swap matches the mail list but tracks its
        // own clicked row.
        UIMailItem item = go.GetComponent<UIMailItem>();
        nowClickRecordItem = item;
        item.bgr.spriteName = "Popup-09";

        recordManager.selectIndex = item.GetRealIndex();
        GiveRecorderInfo info = item.GetRecorderInfo();
        updateRecordDetail(info);
    }
    void updateMailDetail(MailInfo info)
    {
        if (info == null)
        {
            if (nowClickMailItem != null)
            {
                nowClickMailItem.bgr.spriteName = "Popup-02";
            }
            nowClickMailItem = null;
            manager.selectIndex = 1;
            detailHolder.SetActive(false);
            mailMenu.SetActive(false);
            return;
        }
        detailHolder.SetActive(true);
        mailMenu.SetActive(true);
        nameLabel.text = info.senderName;
        dateLabel.text = info.sendDate.ToString();
        descLabel.text = info.content;
        // Mail with attachments shows the claim button and mail without shows the delete button.
        // Once claimed, the claim button is disabled, its label changes and the attachment icons
        // turn black.
        buttonGetOne.gameObject.SetActive(info.hasItem?true:false);
        buttonDelOne.gameObject.SetActive(info.hasItem?false:true);
        buttonGetOne.isEnabled = info.isGet ? false : true;
        buttonGetOneLabel.text = info.isGet ? "已领取" : "领取附件";
        foreach (UIAnnexItem item in annexItems)
        {
            item.icon.color = (info.isGet ? Color.black : Color.white);
        }
        // More than three attachments go through the scrolling annex manager; up to three fill the
        // fixed slots and the rest are hidden.
        if (info.items.Length > 3)
        {
            annexManager.enabled = true;
            annexScrollView.enabled = true;
            annexManager.SetAnnexItem(info.items);
        }
        else
        {
            annexManager.enabled = false ;
            annexScrollView.enabled = false ;
            for (int i = 0; i < annexItems.Length; i++)
            {
                if (i < info.items.Length)
                {
                    annexItems[i].gameObject.SetActive(true);
                    annexItems[i].UpdateItem(info.items[i]);
                }
                else
                {
                    annexItems[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Nullable so callers can pass null to remove the highlight and hide the panel. Unlike
    /// updateMailDetail, this does not forget the clicked row or reset the selection.
    /// </summary>
    void updateRecordDetail(GiveRecorderInfo? info)
    {
        if (info == null)
        {
            if (nowClickRecordItem != null)
            {
                nowClickRecordItem.bgr.spriteName = "Popup-02";
            }
            detailHolder.SetActive(false);
            Debug.Log("111");
            return;
        }
        detailHolder.SetActive(true);
        // isGiveOut decides the viewpoint. For a gift sent out, the name shown is the user's own
        // nickname and the text names the recipient; otherwise the other user's name and a
        // received-from text are shown.
        nameLabel.text = info.Value.isGiveOut ? GameCenter.NowUser.userNickname : info.Value.userName;
        dateLabel.text = info.Value.sendDate.ToString();
        descLabel.text = info.Value.isGiveOut ? "赠送礼物给<"+info.Value.userName+">" : "收到来自<"+info.Value.userName+">的礼物";
        foreach (UIAnnexItem item in annexItems)
        {
            item.icon.color = Color.white;
        }
        annexManager.enabled = false;
        annexScrollView.enabled = false;
        // A record holds a single item, so only the first slot is filled, with its id and count.
        for (int i = 0; i < annexItems.Length; i++)
        {
            if (i < 1)
            {
                annexItems[i].gameObject.SetActive(true);
                annexItems[i].UpdateItem(new IdWithCount(info.Value.itemId,info.Value.itemCount));
            }
            else
            {
                annexItems[i].gameObject.SetActive(false);
            }
        }
    }
    public void GetMailAnnex()
    {
        // Claims the attachments of the selected mail, taken from the manager's array at
        // -selectIndex; this needs a selection other than 1.
        GameCenter.onUserGetMailItem(manager.mainInfos[-manager.selectIndex].id);
    }
    public void DelMail()
    {
        GameCenter.onUserDeleteMail(manager.mainInfos[-manager.selectIndex].id);
    }
    public void GetAllMail()
    {
        
    }
    public void DelAllMail()
    {

    }
    public void ClickMailBox()
    {
        if (toggleMail.value && type != WindowType.MailBox)
        {
            type = WindowType.MailBox;
            UpdateMail();
            // Switching back refreshes the list and, if a row was clicked earlier, shows that mail
            // again from the manager's array.
            if (nowClickMailItem != null)
            {
                updateMailDetail(manager.mainInfos[-manager.selectIndex]);
            }
        }
    }
    public void ClickRecordBox()
    {
        if (toggleRecord.value && type != WindowType.RecordBox)
        {
            type = WindowType.RecordBox;
            // The mail menu is hidden for the record tab, and the records are requested from
            // GameCenter.
            mailMenu.SetActive(false);
            GameCenter.onUserGetGiveRecorder();
        }
    }
}
