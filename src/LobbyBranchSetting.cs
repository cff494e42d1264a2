/*
 * Serializable lobby toggles for one branch, each described by a Chinese Inspector tooltip, plus
 * the text shown under the bag box. Every bool defaults to false, so a new setting starts with
 * every toggle off.
 */
using UnityEngine;

[System.Serializable]
public struct LobbyBranchSetting
{
    [Tooltip("是否显示银行")]
    public bool isShowingBank;
    [Tooltip("是否显示好友")]
    public bool isShowingFriends;
    [Tooltip("是否显示邮件")]
    public bool isShowingMail;
    [Tooltip("是否显示排行榜")]
    public bool isShowingTopboard;
    [Tooltip("会否显示礼包")]
    public bool isShowingOpenPackage;
    [Tooltip("是否显示商城兑换")]
    public bool isShowingMarketExchange;
    [Tooltip("是否显示登陆转盘")]
    public bool isShowingDailyDial;
	[Tooltip("是否显示扫码登陆")]
    public bool isShowingScanCode;
    [Tooltip("是否显示推广活动")]
    public bool isShowingPromoEvents;
	/// <summary>
	/// The tooltip calls this the password change, as opposed to the second-password toggle below
	/// it.
	/// </summary>
	[Tooltip("是否显示修改密码")]
    public bool isShowingFirstPassword;
    [Tooltip("是否显示修改二级密码")]
    public bool isShowingSecondPassword;
	[Tooltip("是否显示绑定手机")]
    public bool isShowingBindPhone;

    [Tooltip("背包底部文字")]
    public string bagBoxBottomText;
}
