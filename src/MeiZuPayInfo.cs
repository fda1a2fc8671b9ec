using UnityEngine;

public struct MeiZuPayInfo
{
    public string app_id;                    // 商户Id
    public string cp_order_id;
    public string uid;                       // 用户唯一id
    public string product_id;                // 商品id
    public string product_subject;           // 商品标题
    public string product_body;              // 商品描述
    public string product_unit;              // 商品单位
    public string buy_amount;                // 商品购买数量
    public string product_per_price;         // 每件商品的销售价格
    /// <summary>
    /// All amounts are strings; for example buy_amount 2 at product_per_price 3.00 gives
    /// total_price 6.00.
    /// </summary>
    public string total_price;               // 订单总金额 = 每件商品的销售价格 X 商品购买数量 
    public string create_time;               // 下单时间
    /// <summary>
    /// pay_type is text, so SDK payment is the string "0", not the number.
    /// </summary>
    public string pay_type;                  // 下单方式 0-SDK支付，1-支付宝支付,默认为0
    public string user_info;                 // cp自定义透传信息，可以放任意字符串，用于回调信息
    public string sign;                      // 签名
    public string sign_type;                 // 签名类型 RSA-默认RSA签名类型
}
