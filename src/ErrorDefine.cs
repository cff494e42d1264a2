using UnityEngine;

/// <summary>
/// An int cast to this enum that matches no member still converts, and its ToString prints the bare
/// number.
/// </summary>
public enum ErrorDefine
{
    /// <summary>
    /// Unset values read as SUCCESS, since 0 is the enum default.
    /// </summary>
    SUCCESS = 0,            // 没有错误
    SYSTEM = 1,             // 服务器内部错误
    WRONG_PARAM = 2,        // 参数错误；
    LESS_COIN = 3,          // 没有足够的金币
    LESS_DIAMOND = 4,       // 没有足够的钻石
    LESS_ITEM = 5,          // 没有足够的道具
    WRONG_COPY = 6,         // 副本数据超过范围
    UNKNOW_ERROR = 7,       // 未定义的错误值

    /// <summary>
    /// Codes 10 to 50 are unused; the general errors stop at 9.
    /// </summary>
    LESS_VERSION = 8,       // 版本过低
    NO_COMMAND_LINE_ARGS = 9,       // 没有命令行参数

    /// <summary>
    /// Login codes run 51 to 58; the per-login-type variants of 53 sit at 503 to 505.
    /// </summary>
    LOGIN_SERVER_DOWN = 51,
    LOGIN_SERVER_ERROR = 52,
    LOGIN_NAME_PASS_MISSMATCH = 53,
    LOGIN_WRONG_FIRST_WARNING = 54,
    LOGIN_WRONG_SECOND_WARNING = 55,
    NEED_SMS_LOGIN = 56,     // 需要短信登陆
    TOKEN_TIME_OUT = 57,    // 登陆超时，无法通过防伪验证
    SOCKET_SERVER_TIMEOUT = 58,    // 连接服务器超时

    REGISTER_SAME_NAME = 71,    // 同名用户
    REGISTER_PASSWORD_LENGTH = 72,    // 密码长度不够

    VISITOR_CAN_NOT_MODIFY_PASSWORD = 73, //游客不能修改密码
    WECHAT_CAN_NOT_MODIFY_PASSWORD = 74, //微信不能修改密码

    /// <summary>
    /// In each auth block the last digit means 1 fail, 2 cancel, 3 timeout, 4 cannot start.
    /// </summary>
    WECHAT_AUTH_FAIL = 101,             // 微信认证失败
    WECHAT_AUTH_CACEL = 102,            // 微信认证取消
    WECHAT_AUTH_TIMEOUT = 103,          // 微信认证超时
    WECHAT_AUTH_CANNOTSTART = 104,      // 微信由于没有安装无法跳转认证

    QQ_AUTH_FAIL = 111,             // qq认证失败
    QQ_AUTH_CACEL = 112,            // qq认证取消
    QQ_AUTH_TIMEOUT = 113,          // qq认证超时
    QQ_AUTH_CANNOTSTART = 114,      // qq由于没有安装无法跳转认证

    PLAT_AUTH_FAIL = 121,           // 运营商认证失败
    PLAT_AUTH_CACEL = 122,          // 运营商认证取消
    PLAT_AUTH_TIMEOUT = 123,        // 运营商认证超时
    PLAT_AUTH_CANNOTSTART = 124,    // 运营商认证无法启动

    /// <summary>
    /// This block stops at cancel, with no timeout or cannot-start code.
    /// </summary>
    FORK_AUTH_FAIL = 131,           // 113认证失败
    FORK_AUTH_CANCEL = 132,         // 113认证取消

    PAY_MONEY_FAIL = 151,             // 支付失败
    PAY_MONEY_CANCEL = 152,           // 支付取消
    /// <summary>
    /// 153 reports a finished payment, so not every member here is a failure.
    /// </summary>
    PAY_MONEY_DONE = 153,             // 支付成功
    PAY_MONEY_INPROGRESS = 154,       // 支付进行中
    PAY_MONEY_TIMEOUT = 155,          // 支付超时
    PAY_MONEY_CLOSE = 156,            // 支付窗口关闭
    PAY_MONEY_WEB_FINISH = 157,       // 支付窗口返回
    PAY_MONEY_CANNOTSTART = 158,      // 支付由于特殊原因无法进行

    PAY_MONEY_CLOSE_FOR_GUEST = 159,    // 游客不能购买

    PAY_MONEY_NOT_SUPPORT_IOS = 160,    // iOS版不支持此支付

    PAY_MONEY_UNKNOW_RESULT = 161,      // 支付未知结果

    PAY_MONEY_5126_FAIL = 162,          // 支付失败

    UNION_GOODS_GET_GOODS_TIMEOUT = 163,   // 获取订单超时

    PAY_MONEY_LESS_COIN = 164,            // 提取资金不够

    /// <summary>
    /// Feature blocks start on tens, such as 201 signup, 211 friends and 221 items; add a new code
    /// inside its matching block.
    /// </summary>
    SIGNUP_PVP_WROING_TIME = 201,         // 不在开始时间内不能报名
    SIGNUP_PVP_LESS_COIN = 202,           // 没钱卡

    SIGNUP_GRAND_WROND_TIME = 203,          // 巨奖赛，未到汇款时间时报名
    SIGNUP_GRAND_LESS_COIN = 204,           // 巨奖赛，余额不足
    SIGNUP_GRAND_SERVER_CLOSE = 205,        // 巨奖赛，服务器数据还未准备就绪

    ADD_FRIEND_TOUCH_LIMIT = 211,                       // 发送申请过于频繁
    ADD_FRIEND_WRONG_PUID = 212,                        // 要申请的id不存在
    ADD_FRIEND_ALREADY_FRIEND = 213,                    // 对方已经是好友
    ADD_FRIEND_ALREADY_INVITED = 214,                   // 已经发过申请
    DEAL_REQUEST_TOUCH_LIMIT = 215,                     // 处理申请过于频繁
    DEAL_REQUEST_TOUCH_OTHER_LIMIT = 216,                 // 对方处理申请过于频繁

    ITEM_SALE_LESS_ITEM = 221,                  // 出售物品不足
    ITEM_GIVE_WRONG_PUID = 222,                 // 对方ID错误
    ITEM_GIVE_LESS_ITEM = 223,                  // 道具不足
    ITEM_GIVE_LESS_COIN = 224,                  // 赠送所需要钻石不足

    BATTERY_UPGRADE_LESS_DIAMOND= 231,           // 升级服务器钻石不足
    BATTERY_BUY_LESS_DIAMOND = 232,             // 升级购买服务器钻石不足

    MAIL_SEND_WRONG_PUID = 241,                 // 发送邮件puid错误

    SKILL_USE_LESS_DIAMOND = 251,               // 技能释放钻石不足

    WORLD_SPEAKER_LESS_DIAMOND = 261,           // 喇叭钻石不足
    WORLD_SPEAKER_SERVER_CLOSE = 262,           // 服务器还未准备就绪
    WORLD_SPEAKER_TIMES_LIMITS = 263,           // 超过使用次数
    WORLD_SPEAKER_ON_COOLDOWN = 264,            // 冷却时间未过

    OPEN_PACKAGE_WRONG_CODE = 271,              // 激活码输入错误
    /// <summary>
    /// Each _WITH_CODE member is its base code plus one.
    /// </summary>
    OPEN_PACKAGE_WRONG_CODE_WITH_CODE = 272,    // 激活码输入错误
    OPEN_PACKAGE_SYSTEM_ERROR = 273,            // 失败
    OPEN_PACKAGE_SYSTEM_ERROR_WITH_CODE = 274,  // 失败
    OPEN_PACKAGE_SAME_BATCH = 275,              // 同批
    OPEN_PACKAGE_SAME_BATCH_WITH_CODE = 276,    // 同批激活码

    BANK_ON_COOLDOWN = 281,                        // 银行冷却时间未过(存取间隔太短)

    MARKET_EXCHANGE_TOUCH_LIMIT = 291,             // 兑换冷却时间未过
    MARKET_EXCHANGE_LESS_ITEM = 292,               // 兑换道具不足

    BRIBERY_PRIZE_ALREADY_GOT = 301,               // 已经领取过打赏奖励（用以保证重复领取打赏奖励问题）
    BRIBERY_PRIZE_NOT_READY = 302,                  // 打赏奖励还未准备好（打赏人数不足，奖励还未发放）
    BRIBERY_PRIZE_EVENT_END = 303,                  // 活动未开放（当服务器未开启打赏活动时，此错误返回，用以控制客户端显示请求加载打赏奖励界面）

    INTO_SHIP_LOSE_MAX = 311,                   // 破产赠送时，发现是不容许者

    MODIFY_NICKNAME_LESS_MONEY = 321,           // 修改昵称金钱不足

    PROMO_EVENT_DRAW_AFTER_END = 331,       // 活动结束后领取奖励

    /// <summary>
    /// 501 to 505 carry EVROTIX in their names; 506 and 507 do not.
    /// </summary>
    LOGIN_EVROTIX_ERROR = 501,                 // 登陆错误
    INROOM_EVROTIX_ERROR = 502,                // 进入房间错误

    LOGIN_NAME_PASS_MISSMATCH_EVROTIX_WECHAT = 503,        // 密码错误(微信登陆)
    LOGIN_NAME_PASS_MISSMATCH_EVROTIX_VISITOR = 504,       // 密码错误(游客登陆)
    LOGIN_NAME_PASS_MISSMATCH_EVROTIX_SMS = 505,           // 密码错误(短信登陆)

    LOGIN_AUTH_TIMEOUT = 506,       // 没有在规定时间内获得认证
    LOGIN_AUTH_FAIL = 507,          // 认证失败
}
