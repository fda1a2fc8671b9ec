using UnityEngine;

// 华为支付基本参数
public struct HuaweiPayInfo
{
    public string productName; // 商品名称 
    public string productDesc; // 商品详细说明
    public string applicationID; // 应用id
    public string requestId; // 商品唯一编号
    /// <summary>
    /// A string, so the exact text such as 0.10 is passed on without float rounding.
    /// </summary>
    public string amount; // 金额 比如0.01,0.02,0.10,1.00,0.05,0.06
    public string merchantId;  // 商户号
    public string serviceCatalog; // 游戏类型
    public string merchantName; // 商户名称
    public string sdkChannel; // 扩展参数 透传给服务端
    public string sign; // 签名
}
