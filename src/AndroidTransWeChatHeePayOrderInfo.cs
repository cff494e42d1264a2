/*
 * Holds a Heepay order with every field typed as string, including amount, goods count and bill
 * time. The trailing comments give a maximum length for each field, but the struct neither checks
 * nor trims them. Any length limit must therefore be kept by the code that fills the struct.
 */
using UnityEngine;

public struct AndroidTransWeChatHeePayOrderInfo
{
    public string version;              //版本号，最大长度10
    public string pay_type;             //支付方式,最大长度50
    public string agent_id;             //商户id,最大长度20
    public string agent_bill_id;        //商户生成的订单号,最大长度40
    public string pay_amt;              //支付金额,最大长度20
    public string return_url;           //支付完成后，跳转页地址，最大长度200
    public string notify_url;           //异步通知地址，最大长度200
    public string user_ip;              //客户端IP, 最大长度15
    public string agent_bill_time;      //订单时间，最大长度14
    public string goods_name;           //商品名称,最大长度50
    public string goods_num;            //商品数量，最大长度8
    public string remark;               //备注,最大长度50
    public string goods_note;           //商品说明,最大长度50
    public string sign;                 //签名数据,最大长度300
    public string meta_option;          //预留校验参数,最大长度100
}
