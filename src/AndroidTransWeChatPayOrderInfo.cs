using UnityEngine;

/// <summary>
/// timestamp is text like every other field, so it needs formatting before assignment.
/// </summary>
public struct AndroidTransWeChatPayOrderInfo
{
    public string out_trade_no;     //唯一生成的标示
    public string appid;            //应用程序ID
    public string partnerid;        //商户id
    public string prepayid;         //预支付id
    public string package;          //扩展字段
    public string noncestr;         //混合字段
    public string timestamp;        //时间戳
    public string sign;             //加密得到的验证码
}
