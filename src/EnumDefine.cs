using UnityEngine;

//角色身份
public enum UserStatus
{
    US_NULL         = 0,    //没有状态
    US_FREE         = 1,    //站立状态
    US_SIT          = 2,    
    US_READY        = 3,    //同意状态
    US_LOOKON       = 4,    //旁观状态
    US_PLAY         = 5,    //游戏状态
    US_OFFLINE      = 6,    //断线状态
}


public enum UIFormMode  //Ui窗口显示模式，普通和叠加
{
    Normal, //不影响其他窗口的操作
    Popup, //弹出窗口，其他窗口正常显示，但不能交互，全透明显示，点击其他窗口是无效的，并在原有窗口界面前，增加一个遮罩，可以不透明，也可以透明。
}

/// <summary>
/// 0x1000 is 4096 and 0x2000 is 8192. The two values share no bits.
/// </summary>
public enum eProtocalCommand
{
    sc_binary_login = 0x1000,
    sc_protobuf_login = 0x2000
}
