// 当乐下单返回的订单号，与 OrderNumberRequest 同一结构
global using downjoyPayInfo = OrderNumberRequest;
