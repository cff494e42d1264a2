/*
 * Renders one row of a scrolling list as either a mail entry or a gift-record entry, and keeps the
 * record and list position it shows so click handlers can read them back. The five-argument
 * overloads are the list-callback form: they store the real index, choose the highlight background
 * by comparing it with the selected index, then hand off to the one-argument form that fills the
 * labels.
 */
using UnityEngine;
using Boomlagoon.JSON;
public class UIMailItem : MonoBehaviour {

    public UISprite icon;
    public UISprite bgr;
    public UILabel titleLabel;
    public UILabel dateLabel;
    public UILabel annexLabel;
    public int nowIndex;
    private MailInfo nowInfo;
    private GiveRecorderInfo nowRecordInfo;

    void Start()
    {

    }

   
    public void UpdateItem(GameObject go, int index, int realIndex, MailInfo info, int selectIndex)
    {
        nowIndex = realIndex;
        // Only the row whose real index equals selectIndex gets the highlight sprite; every other
        // row gets the plain one, so a reused row is reset too.
        bgr.spriteName = selectIndex == realIndex ? "Popup-09" : "Popup-02";
        UpdateItem(info);
    }

    public void UpdateItem(MailInfo info)
    {
        nowInfo = info;
        // Read mail tints the icon black and unread mail tints it white.
        icon.color = info.isRead ? Color.black : Color.white;
        titleLabel.text = info.title;
        dateLabel.text = info.sendDate.ToString();
        // The annex label appears only for mail that carries items, and its text changes once
        // those items have been collected.
        annexLabel.gameObject.SetActive(info.hasItem ? true : false);
        annexLabel.text = info.isGet ? "已领取" : "附件";
    }

    public void UpdateRecordItem(GameObject go, int index, int realIndex, GiveRecorderInfo info, int selectIndex)
    {
        nowIndex = realIndex;
        bgr.spriteName = selectIndex == realIndex ? "Popup-09" : "Popup-02";
        UpdateRecordItem(info);
    }

    public void UpdateRecordItem(GiveRecorderInfo info)
    {
        nowRecordInfo = info;
        titleLabel.text = info.isGiveOut ? "赠送礼物给<" + info.userName + ">" : "收到来自<" + info.userName + ">的礼物";
        dateLabel.text = info.sendDate.ToString();
        // Gift records have no attachments, so the label is hidden even if this reused row last
        // showed it for a mail.
        annexLabel.gameObject.SetActive(false);
    }  

    public MailInfo GetMailInfo()
    {
        return nowInfo;
    }


    public int GetRealIndex()
    {
        return nowIndex;
    }

    public GiveRecorderInfo GetRecorderInfo()
    {
        return nowRecordInfo;
    }

}
