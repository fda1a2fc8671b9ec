/*
 * Declares plain data holders with no behaviour: several empty classes plus three with fields,
 * namely a cannon ID with two skill-ID lists, a login type, user name and hashed password string,
 * and RequestLogin.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishSocketConnectSuccess 
{

}

public class MySkillPropMgrChange
{
    public uint cannonID;
    /// <summary>
    /// Both lists start empty rather than null, so readers can iterate them without a null check.
    /// </summary>
    public List<int> skillIDs = new List<int>();
    public List<int> addSkillIDs = new List<int>();
}

public class RequestLogin {

    public LoginType loginType;
    /// <summary>
    /// 账号
    /// </summary>
    public string userName;
    /// <summary>
    /// 密码
    /// 按照 md5(password)_dynamicPassword 来加密，原始密码加密后再拼接当前系统时间的vip的日期格式化成"yyyyMMdd",示例：
    /// 玩家登录密码：123456
    /// 加密后的密码：e10adc3949ba59abbe56e057f20f883e_20130311
    /// =============================================================
    /// 说明：最后提交服务器验证，每次提交密码都与当前系统时间（vip服务器时间）有密切的配对关系
    /// </summary>
    public string md5Password;


       

}


public class NetworkReConnectSuccess{
}

//冬令厅------在海怪王游戏结果通知发送之后的一段时间内关闭主界面的登录按钮
public class ShowMainLoginHint{
}

/// <summary>
/// 冬令厅loading的界面打开
/// </summary>
public class ShowLoadingNobarUI
{
}

/// <summary>
/// 冬令厅loading的界面关闭
/// </summary>
public class CloseLoadingNobarUI
{
}

public class AsyncCrashTest {
}
