// vivo支付基本参数（下单返回）
public struct vivoPayInfo
{
    public string cpOrderNumber; // 商品订单号
    public string productName; // 商品名称
    public string productDesc; // 商品详细说明
    public string orderAmount; // 金额
    public string vivoSignature; // 签名
    public string extuid; // vivo 用户id
    public string notifyUrl; // 支付回调地址
}
