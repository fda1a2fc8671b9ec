// 黑鲨下单返回的支付参数，与 ClientSignRequest 同一结构
global using sharkPayInfo = ClientSignRequest;
