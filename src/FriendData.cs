/// <summary>
/// 好友（或好友申请）数据
/// </summary>
public class FriendData
{
    /// <summary>
    /// 好友UID
    /// </summary>
    public int FID;
    /// <summary>
    /// 好友昵称
    /// </summary>
    public string FNickname;
    /// <summary>
    /// 头像
    /// </summary>
    public int FaceID;
    /// <summary>
    /// 性别 0女 1男
    /// </summary>
    public int Gender;
    /// <summary>
    /// 体力（友情值）
    /// </summary>
    public int Vigor;
    /// <summary>
    /// 今天是否已赠送金币 1已赠送
    /// </summary>
    public int IsGiveGold;
    /// <summary>
    /// 是否在线 1在线 0离线
    /// </summary>
    public int IsOnline;
    /// <summary>
    /// VIP等级
    /// </summary>
    public int VIPLevel;
}
