using UnityEngine;

// OPPO支付基本参数
public struct OppoPayInfo
{
    public string productName; // 商品名称 
    public string productDesc; // 商品详细说明
    public string order; // 订单号
    /// <summary>
    /// In fen, so 6.00 yuan is sent as "600".
    /// </summary>
    public string amount; // 金额 单位分
    public string attach; // 扩展参数 转义方式是采用url编码一次，需保证在url回调中可以获取到
    public string callBackUrl; // 实际支付成功后回调地址
}
