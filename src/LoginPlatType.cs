/*
 * Login platforms that mix implicit and explicit values: System to Mobile are 0 to 5, and later
 * groups start at 21, 31, 51, 100 and 200.
 */
using UnityEngine;

public enum LoginPlatType
{
    System,
    EvroTix,
    SMS,
    Visitor,
    WeChat,
    Mobile,
    SelteLorVisitor = 21,
    TortezaVisitor = 31,
    QQ = 6,
    /// <summary>
    /// Has no explicit value, so it follows QQ = 6 and becomes 7.
    /// </summary>
    WechatCode,

	Baidu = 51,
    TencentWeChat = 52,
    TencentQQ = 53,
    Lenovo = 54,
    U360 = 55,
    XiaoMi = 56,
    Oppo = 57,
    Vivo = 58,
    Huawei = 59,

	SollaRenVisitor = 100,
	SollaRenQQ = 101,
	SollaRenWeibo = 102,
	
	AppScan = 200
}
