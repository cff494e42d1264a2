/*
 * One row of the friends list or the friend-request list. Each UpdateItem overload stores its
 * FriendInfo or RequestInfo and shows the avatar, name, puid and VIP tag. Remove, agree and refuse
 * go to GameCenter, while message and gift go to callbacks supplied through the OnInit overloads.
 */
using UnityEngine;

public class UIFriendItem : MonoBehaviour
{

    public UISprite userIcon;
    public UILabel nameLabel;
    public UILabel idLable;
    public UISprite vipTag;

    public UIButton[] buttons;

    public UILabel stateLabel;

    public int nowIndex;

    private FriendInfo nowFriendInfo;
    private RequestInfo nowRequestInfo;

    /// <summary>
    /// Each event must be set through OnInit before its button is used, since raising an unassigned
    /// event throws NullReferenceException.
    /// </summary>
    private event OnSendMessage OnSendMessage; //用gameCenter封装事件
    private event OnOpenGiveItem OpenGiveItem;

    void Start()
    {
    }

    public void OnInit(OnSendMessage onsendmessage)
    {
        this.OnSendMessage = onsendmessage;
    }

    public void OnInit(OnOpenGiveItem onopengiveitem)
    {
        this.OpenGiveItem = onopengiveitem;
    }

    public void UpdateItem(GameObject go, int index, int realIndex, FriendInfo info)
    {
        this.nowIndex = realIndex;
        this.UpdateItem(info);
    }
    public void UpdateItem(GameObject go, int index, int realIndex, RequestInfo info)
    {
        this.nowIndex = realIndex;
        this.UpdateItem(info);
    }

    public void UpdateItem(FriendInfo info)
    {
        this.nowFriendInfo = info;
        this.userIcon.spriteName = "head-0" + (info.avatarId + 1);
        this.nameLabel.text = info.userName;
        this.idLable.text = info.puid;
        this.vipTag.spriteName = "VIP" + info.vipLevel;
    }
    public void UpdateItem(RequestInfo info)
    {
        this.nowRequestInfo = info;
        this.userIcon.spriteName = "head-0" + (info.avatarId + 1);
        this.nameLabel.text = info.userName;
        this.idLable.text = info.puid;
        this.vipTag.spriteName = "VIP" + info.vipLevel;
    }

    public void OnUserSendMessage()
    {
        // Passes the displayed puid text, not the stored record's id.
        this.OnSendMessage(this.idLable.text);
    }

    public void OnUserOpenGiveitem()
    {
        this.OpenGiveItem(this.idLable.text);
    }

    public void RemoveFriend()
    {
        // nowFriendInfo is set only by the FriendInfo overloads, while Agree and Refuse rely on
        // nowRequestInfo from the RequestInfo overloads.
        GameCenter.onUserRemoveFriend(this.nowFriendInfo.id);
    }

    public void Agree()
    {
        GameCenter.onUserDealRequest(this.nowRequestInfo.id, true);
    }

    public void Refuse()
    {
        GameCenter.onUserDealRequest(this.nowRequestInfo.id, false);
    }
}
