// 联想、百度下单返回的支付参数，与 ClientSignRequest 同一结构
global using lenovoPayInfo = ClientSignRequest;
