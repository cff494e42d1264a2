/*
 * Drives a friends panel with friend, message, request and add-friend tabs plus an item box for
 * gifting items. The tab handlers switch the type field and either ask GameCenter for data or, for
 * messages, read the list at once. UpdateFriend, UpdateRequest and UpdateMessage lay the arrays
 * out: lists of more than four go to the item managers, shorter ones are placed by hand on the
 * fixed row arrays. Rows carry non-positive indices (row i has nowIndex -i), and the message
 * selection uses 1 for "nothing selected", so infos[-selectIndex] is the selected mail. nowUserId
 * is shared by the send, reply and give flows.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowFriend : MonoBehaviour 
{
    /// <summary>
    /// Current tab. The Show handlers compare against it, so choosing the tab that is already
    /// active does nothing; OpenGiveItem and CloseItemHolder also switch it.
    /// </summary>
    public FriendViewType type;

    public GameObject sendMsgHolder;
    public UIInput sendMsgInputLabel;

    public UIToggle toggleFriend;
    public UIToggle toggleMessage;
    public UIToggle toggleRequest;
    public UIToggle toggleAdd;

    public UILabel noDataLabel;
    public UILabel noMsgLabel;
    public UILabel selfPuidLabel;

    public UIInput idInputLable;
    public UIButton buttenAdd; 
    public UIButton buttonSendMsg;

    public UIScrollView friendScrollView;
    public UIScrollView requestScrollView;
    public UIScrollView messageScrollView;

    public FriendItemManager friendManager;
    public RequestItemManager requestManager;
    public MailItemManager messageManager;

    public GameObject itemHolder;
    public UIGrid grid;
    public UIScrollView itemScrollView;
    public GameObject noItemHolder;
    public GameObject itemPrefab;
    /// <summary>
    /// Pool of item rows under grid. The first updateItems call fills it and later calls reuse it;
    /// it only grows, and rows it does not need are hidden.
    /// </summary>
    public List<UIItem> itemList = new List<UIItem>();

    public UIHandleItem handleItem;
    /// <summary>
    /// Fixed rows placed by hand when a list has four or fewer entries; with more entries the
    /// matching manager is given the data instead.
    /// </summary>
    public UIFriendItem[] friendItems;
    public UIFriendItem[] requestItems;
    public UIMailItem[] messageItems;

    public FriendInfo[] nowFriendInfos;
    public RequestInfo[] nowRequestInfos;
    public MailInfo[] nowMailInfos;

    public GameObject detailHolder;
    public GameObject messageMenu;

    public UILabel descLabel;
    public UILabel numLabel;

    /// <summary>
    /// Mail row whose background is currently highlighted; it is cleared when the detail is closed.
    /// </summary>
    private UIMailItem nowClickMailItem;

    /// <summary>
    /// Target user shared by several flows. OpenSendMessageWindow, OpenGiveItem and a click on a
    /// mail (its sender) set it; OnUserSendMessage and clickItem read it.
    /// </summary>
    private string nowUserId;

	// Use this for initialization
	void Start () 
    {
        // Each friend row gets two callbacks through OnInit: the send-message opener in this pass
        // and the give-item opener in the next.
        foreach (UIFriendItem item in friendItems)
        {
            item.OnInit(new OnSendMessage(OpenSendMessageWindow));
        }
        foreach (UIFriendItem item in friendItems)
        {
            item.OnInit(new OnOpenGiveItem(OpenGiveItem));
        }
        for (int i = 0; i < messageItems.Length; i++)
        {
            // A click on a mail row goes to clickShowMailDetail, which works out the selected mail
            // from the clicked row.
            UIEventListener.Get(messageItems[i].gameObject).onClick = clickShowMailDetail;
        }
        selfPuidLabel.text = GameCenter.NowUser.puid;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    public void ShowFriend()
    {
        // Runs only when the toggle is on and the tab really changes. The friend list is requested
        // from GameCenter, not read here.
        if (toggleFriend.value && type != FriendViewType.Friend)
        {
            type = FriendViewType.Friend;
            GameCenter.onUserGetFriendList();
        }
    }
    public void ShowMessage()
    {
        if (toggleMessage.value && type != FriendViewType.Message)
        {
            type = FriendViewType.Message;
            // The message list is read locally through UpdateMessage. The add button is disabled
            // and the shared no-data text cleared so nothing from another tab lingers.
            UpdateMessage();
            buttenAdd.isEnabled = false;
            noDataLabel.text = string.Empty;
        }
    }
    public void ShowRequest()
    {
        if (toggleRequest.value && type != FriendViewType.Request)
        {
            type = FriendViewType.Request;
            GameCenter.onUserGetRequestList();
        }
    }
    public void ShowAdd()
    {
        if (toggleAdd.value && type != FriendViewType.AddFriend)
        {
            type = FriendViewType.AddFriend;
            // The add button stays disabled until CorrectInput sees text in the id field.
            buttenAdd.isEnabled = false;
            noDataLabel.text = string.Empty;
        }
    }

    public void UpdateFriend(FriendInfo[] infos)
    {
        nowFriendInfos = infos;
        // Shows the count against a cap of ten per VIP level plus ten; e.g. 7 friends at vipLevel
        // 2 gives "7/30".
        numLabel.text = infos.Length + "/" + ((GameCenter.NowUser.vipLevel + 1) * 10);
        // An empty list hides the scroll view and shows the placeholder text, leaving the rows
        // untouched.
        if (infos.Length == 0)
        {
            friendScrollView.gameObject.SetActive(false);
            noDataLabel.text = "暂无好友";
            return;
        }
        noDataLabel.text = string.Empty;
        friendScrollView.gameObject.SetActive(true);
        // More than four entries: the recycling manager gets the whole array and redraws its
        // children.
        if (infos.Length > 4)
        {
            friendManager.enabled = true;
            friendScrollView.enabled = true;
            friendManager.SetFriendInfos(infos);
            friendManager.RefreshAllChildren();
        }
        else
        {
            // Four or fewer: the scroll view and its clip offset are reset to the top so an
            // earlier scroll position cannot hide rows. The manager is switched off so it leaves
            // the rows placed below alone.
            friendScrollView.transform.localPosition = Vector3.zero;
            friendScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            friendManager.enabled = false;
            // Exactly four entries keep dragging enabled; fewer disable it.
            if (infos.Length == 4)
            {
                friendScrollView.enabled = true;
            }
            else
            {
                friendScrollView.enabled = false;
            }
            for (int i = 0; i < friendItems.Length; i++)
            {
                // Row i sits i item heights below the top with nowIndex -i. E.g. with 2 friends,
                // rows 0 and 1 show infos[0] and infos[1] and the remaining rows are hidden.
                friendItems[i].transform.localPosition = new Vector3(0, -i * friendManager.itemSize, 0);
                friendItems[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    friendItems[i].gameObject.SetActive(true);
                    friendItems[i].UpdateItem(infos[i]);
                }
                else
                {
                    friendItems[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Same layout rules as UpdateFriend, applied to pending requests and without the count label.
    /// </summary>
    public void UpdateRequest(RequestInfo[] infos)
    {
        nowRequestInfos = infos;
        if (infos.Length == 0)
        {
            requestScrollView.gameObject.SetActive(false);
            noDataLabel.text = "暂无请求记录";
            return;
        }
        noDataLabel.text = string.Empty;
        requestScrollView.gameObject.SetActive(true);
        if (infos.Length > 4)
        {
            requestManager.enabled = true;
            requestScrollView.enabled = true;
            requestManager.SetRequestInfos(infos);
            requestManager.RefreshAllChildren();
        }
        else
        {
            requestScrollView.transform.localPosition = Vector3.zero;
            requestScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            requestManager.enabled = false;
            if (infos.Length == 4)
            {
                requestScrollView.enabled = true;
            }
            else
            {
                requestScrollView.enabled = false;
            }
            for (int i = 0; i < requestItems.Length; i++)
            {
                requestItems[i].transform.localPosition = new Vector3(0, -i * requestManager.itemSize, 0);
                requestItems[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    requestItems[i].gameObject.SetActive(true);
                    requestItems[i].UpdateItem(infos[i]);
                }
                else
                {
                    requestItems[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Reads the message list itself instead of taking it as an argument. needRefresh asks for a
    /// redraw when there are more than four mails; isDel marks a call made after a deletion and
    /// drops the current selection.
    /// </summary>
    public void UpdateMessage(bool needRefresh = false,bool isDel = false)
    {
        MailInfo[] infos = GameCenter.GetUserMessagelList();
        nowMailInfos = infos;
        if (infos.Length == 0)
        {
            noMsgLabel.gameObject.SetActive(true);
            messageScrollView.gameObject.SetActive(false);
            // With no mail the detail is closed, which also resets the selection to 1.
            updateMailDetail(null);
            return;
        }
        noDataLabel.text = string.Empty;
        noMsgLabel.gameObject.SetActive(false);
        messageScrollView.gameObject.SetActive(true);
        // The manager is given the data in every case, even when it is switched off below for
        // short lists.
        messageManager.SetMailInfo(infos);
        if (infos.Length > 4 )
        {
            messageManager.enabled = true;
            messageScrollView.enabled = true;
            if (needRefresh)
            {
                if (!isDel)
                {
                    messageManager.RefreshAllChildren();
                    // selectIndex 1 means nothing is selected; any other value is 0 or negative,
                    // so a selectIndex of -2 reopens infos[2] after the redraw.
                    if (messageManager.selectIndex != 1)
                    updateMailDetail(infos[-messageManager.selectIndex]);
                }
                else
                {
                    updateMailDetail(null);
                    // After a deletion the list is one shorter. If a row shows index
                    // -infos.Length, it points one past the new last mail (e.g. 6 mails became 5,
                    // valid indices 0 to -4, and a row holds -5). Every row is then shifted up one
                    // slot and moved to nowIndex * itemSize before the full redraw; otherwise a
                    // plain redraw is enough.
                    bool rowPastEnd = false;
                    for (int i = 0; i < messageItems.Length; i++)
                    {
                        if (messageItems[i].nowIndex == -infos.Length)
                        {
                            rowPastEnd = true;
                        }
                    }
                    if (rowPastEnd)
                    {
                        for (int i = 0; i < messageItems.Length; i++)
                        {
                            messageItems[i].nowIndex += 1;
                            messageItems[i].transform.localPosition = new Vector3(0, messageItems[i].nowIndex * messageManager.itemSize, 0);
                        }
                        messageManager.selectIndex = 1;
                        messageManager.RefreshAllChildren(true);
                    }
                    else
                    {
                        messageManager.selectIndex = 1;
                        messageManager.RefreshAllChildren();

                    }
                }
            }
        }
        else
        {
            // Short list: the scroll view snaps back to its fixed rest offset, the manager and
            // dragging are switched off, and the rows are laid out by hand as in UpdateFriend.
            messageScrollView.transform.localPosition = new Vector3(0, 20, 0);
            messageScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            messageManager.enabled = false;
            messageScrollView.enabled = false;
            for (int i = 0; i < messageItems.Length; i++)
            {
                messageItems[i].transform.localPosition = new Vector3(0, -i * messageManager.itemSize, 0);
                messageItems[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    messageItems[i].gameObject.SetActive(true);
                    messageItems[i].UpdateItem(infos[i]);
                }
                else
                {
                    messageItems[i].gameObject.SetActive(false);
                }
            }
            // Outside a deletion the current selection is reopened from the fresh list; after a
            // deletion it is cleared.
            if (!isDel)
            {
                if (messageManager.selectIndex != 1)
                updateMailDetail(infos[-messageManager.selectIndex]);
            }
            else
            {
                messageManager.selectIndex = 1;
                updateMailDetail(null);
            }
        }
        // Final visibility depends only on the selection, so the detail and menu show whenever a
        // mail is selected, whichever branch ran.
        if (messageManager.selectIndex == 1)
        {
            detailHolder.SetActive(false);
            messageMenu.SetActive(false);
        }
        else
        {
            detailHolder.SetActive(true);
            messageMenu.SetActive(true);
        }
    }
    void clickShowMailDetail(GameObject go)
    {
        // Only one row is highlighted at a time: the previous row goes back to the normal sprite
        // before the clicked row gets the highlight.
        if (nowClickMailItem != null)
        {
            nowClickMailItem.bgr.spriteName = "Popup-02";
        }
        UIMailItem item = go.GetComponent<UIMailItem>();
        nowClickMailItem = item;
        item.bgr.spriteName = "Popup-09";

        // The row's real index (0 or negative) becomes the selection, so later lookups through
        // -selectIndex find this mail.
        messageManager.selectIndex = item.GetRealIndex();
        MailInfo info = item.GetMailInfo();
        updateMailDetail(info);
        // The sender becomes nowUserId, so OpenReturnMessageWindow, which sets no target of its
        // own, writes to this sender.
        nowUserId = info.senderPuid;
        // Unread mail is reported to GameCenter as read; mail that is already read makes no call.
        if (!info.isRead)
        {
            GameCenter.onUserReadMail(info.id);
        }
    }
    void updateMailDetail(MailInfo info)
    {
        // null means close: remove the highlight, forget the clicked row, reset the selection to 1
        // and hide the detail and menu. Empty lists and deletions use this path.
        if (info == null)
        {
            if (nowClickMailItem != null)
            {
                nowClickMailItem.bgr.spriteName = "Popup-02";
            }
            nowClickMailItem = null;
            messageManager.selectIndex = 1;
            detailHolder.SetActive(false);
            messageMenu.SetActive(false);
            return;
        }
        detailHolder.SetActive(true);
        messageMenu.SetActive(true);
        descLabel.text = info.content;
    }



    public void UpdateItems()
    {
        updateItems(GameCenter.GetNowUserItemList(true));
    }
    void updateItems(IdWithCount[] iwc)
    {
        // An empty inventory shows the placeholder; dragging is enabled only for more than nine
        // items.
        noItemHolder.SetActive(iwc.Length > 0 ? false : true);
        itemScrollView.enabled = iwc.Length > 9 ? true : false;
        // The first call builds one row per entry from itemPrefab under grid, resetting rotation,
        // position and scale after parenting. The handle panel is not synced on this path.
        if (itemList.Count == 0)
        {
            for (int i = 0; i < iwc.Length; i++)
            {
                UIItem item = Instantiate(itemPrefab).GetComponent<UIItem>();
                item.UpdateItem(iwc[i]);
                item.transform.parent = grid.transform;
                item.transform.localEulerAngles = Vector3.zero;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                itemList.Add(item);
                UIEventListener.Get(item.gameObject).onClick = clickItem;
            }
        }
        else
        {
            // Later calls reuse the pool. Rows beyond the new count are hidden, missing rows are
            // instantiated, and every row in use is refilled and has its click handler set again.
            // E.g. 5 pooled rows and 3 items hide rows 3 and 4; 5 pooled rows and 7 items add two
            // rows.
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].gameObject.SetActive(i < iwc.Length ? true : false);
            }
            for (int i = 0; i < iwc.Length; i++)
            {
                UIItem item;
                if (i <= itemList.Count - 1)
                {
                    item = itemList[i];
                }
                else
                {
                    item = Instantiate(itemPrefab).GetComponent<UIItem>();
                    item.transform.parent = grid.transform;
                    item.transform.localEulerAngles = Vector3.zero;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    itemList.Add(item);
                }
                item.UpdateItem(iwc[i]);
                UIEventListener.Get(item.gameObject).onClick = clickItem;
            }
            // If the handle panel is open, it is kept in step with the new counts. While the user
            // still owns the item, its entry is replaced by the fresh one; otherwise both
            // sub-panels and the panel itself are closed.
            if (handleItem.gameObject.activeSelf)
            {
                IdWithCount handledIwc = handleItem.GetNowIwc();
                if (GameCenter.NowUser.GetItemCount(handledIwc.id) > 0)
                {
                    foreach (IdWithCount iwcInfo in iwc)
                    {
                        if (handledIwc.id == iwcInfo.id)
                        {
                            handleItem.SetNowIwc(iwcInfo);
                        }
                    }
                }
                else
                {
                    handleItem.CloseGiveItem();
                    handleItem.CloseSaleItem();
                    closeHandleItem();
                }
            }
        }
        grid.enabled = true;
    }
    void clickItem(GameObject go)
    {
        handleItem.gameObject.SetActive(true);
        UIItem item = go.GetComponent<UIItem>();
        // Opens the handle panel for the clicked item, passing false and the current nowUserId.
        handleItem.UpdateItemInfo(item.GetSelfIwc(),false,nowUserId);

    }
    public void closeHandleItem()
    {
        handleItem.gameObject.SetActive(false);
    }
    public void OpenSendMessageWindow(string id)
    {
        nowUserId = id;
        sendMsgHolder.SetActive(true);
        // The input is cleared and the send button disabled until CorrectInput sees text.
        sendMsgInputLabel.value = string.Empty;
        buttonSendMsg.isEnabled = false;
    }
    public void OpenReturnMessageWindow()
    {
        // Unlike OpenSendMessageWindow this leaves nowUserId unchanged, so the message goes to
        // whichever user was set last.
        sendMsgHolder.SetActive(true);
        sendMsgInputLabel.value = string.Empty;
        buttonSendMsg.isEnabled = false;
    }
    public void CloseItemHolder()
    {
        itemHolder.SetActive(false);
        type = FriendViewType.Friend;
    }
    public void CloseSendMessageWindow()
    {
        sendMsgHolder.SetActive(false);
    }
    public void OnUserSendMessage()
    {
        // Sends the typed text to nowUserId and closes the window; the text is cleared on the next
        // open, not here.
        GameCenter.onUserSendMail(nowUserId,sendMsgInputLabel.value);
        CloseSendMessageWindow();
    }
    public void OpenGiveItem(string id)
    {
        nowUserId = id;
        itemHolder.SetActive(true);
        // Setting type to ItemBox means a later tab choice counts as a change; the inventory is
        // then loaded.
        type = FriendViewType.ItemBox;
        UpdateItems();
    }

    public void AddFriend()
    {
        GameCenter.onUserAddFriend(idInputLable.value);
        // The id field is cleared right after the request; the add button itself is not disabled
        // here.
        idInputLable.value = string.Empty;
    }


    public void CorrectInput()
    {
        // Each button is enabled only while its own input field holds text.
        buttenAdd.isEnabled = idInputLable.value.Length > 0 ? true : false;
        buttonSendMsg.isEnabled = sendMsgInputLabel.value.Length > 0 ? true : false;
    }
    public void DelMessage()
    {
        // Deletes the selected mail, found in the manager's array at -selectIndex. This needs a
        // selection other than 1, which is the state in which messageMenu is shown.
        GameCenter.onUserDeleteMail(messageManager.mainInfos[-messageManager.selectIndex].id);
    }
}
