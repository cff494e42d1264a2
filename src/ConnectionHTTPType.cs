/*
 * Serializable kinds of HTTP request, each pinned to an explicit value from 0 to 30, so reordering
 * members leaves their numbers unchanged.
 */
using UnityEngine;

[System.Serializable]
public enum ConnectionHTTPType
{
    /// <summary>
    /// Unity stores enum fields as integers, so changing any number here changes which member an
    /// already serialized value maps to.
    /// </summary>
    EvroTixFastRegisterSendPhoneCode = 0,

    EvroTixFastRegister = 1,

    EvroTixNormalRegisterSendPhoneCode = 2,

    EvroTixNormalRegister = 3,

    EvroTixBindPhoneSendPhoneCode = 4,

    EvroTixSMSLoginSendPhoneCode = 5,

    EvroTixGetBindPhoneStatus = 6,

    EvroTixBindPhone = 7,

    EvroTixGetPayOrder = 8,

    EvroTixGetPayOrderAli = 9,

    EvroTixGetPayOrderFork = 10,

    EvroTixGetHeepayTokenId = 11,

    EvroTixChangeNickName = 12,

    EvroTixChangAvator = 13,

    EvroTixModifyLoginPassword = 14,

    EvroTixModifySceondPassword = 15,

    EvroTixResetPassword = 16,

    EvroTixIosPayCheck = 17,

    EvroTixIosPayMoney = 18,

    EvroTixTencentPayMoney = 19,

    EvroTixUnionGoodsGetStatus = 20,

    EvroTixUnionGoodsGetGoods = 21,

    EvroTixUnionGoodsGetOrder = 22,

    EvroTixLoginFromMobile = 23,

    /// <summary>
    /// From 24 onward the names drop the EvroTix prefix; numbering still has no gaps.
    /// </summary>
    SendPhoneCode = 24,

    RegisterFast = 25,

    RegisterNormal = 26,

    Login = 27,

    LoginPC = 28,
	
	SollaRenGetAuth = 29,

    SollaRenQueryAuth = 30,
}
