using UnityEngine;

// SDK操作接口
public interface ISdkInterface
{
    // SDK初始化
    void Init();
    // 平台登录
    void LoginGame();
    // 平台登录回调
    void LoginCallBack(string result);
    // 发起支付
    void Pay(int amount, string productName, string extraInfo);
    // 发起支付回调
    void PayCallBack(string result);
    // 退出游戏
    void QuitGame();
}
