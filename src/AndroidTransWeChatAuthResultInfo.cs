/*
 * Holds a WeChat authorization outcome: an integer result code plus the access token, openid and
 * nickname that come with it.
 */
using UnityEngine;

public struct AndroidTransWeChatAuthResultInfo
{
    public int result;                      // 错误码：1-未安装微信客户端；2-错误；3-用户取消；4-微信返回错误 5-结果发生在onResume函数返回之前
    public string access_token;             //授权时返回的access_token。
    public string openid;                   //授权用户唯一标识
    public string nick_name;                //	用户昵称
}
