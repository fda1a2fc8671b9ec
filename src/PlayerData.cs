using System;

public class PlayerData{
	public int	UID;				//玩家ID
	public int	CustomFaceVer;		//头像版本号
	public string NickName;			//玩家昵称
	public int	ShareReward;		//微信分享奖励
	/// <summary>
	/// Compared with "N" in afterShare to decide whether a share reward can still be claimed.
	/// </summary>
	public string	HasShared;		//是否微信分享过
	/// <summary>
	/// 1 means the phone is bound; any other value shows the binding button.
	/// </summary>
	public int	IsBindTel;			//是否绑定手机
	public int	CurrLevel;			//玩家等级
	/// <summary>
	/// A value of 0 shows a separate fixed text instead of the formatted ratio.
	/// </summary>
	public int	Ratio;				//兑换比例
	public int	VIPLevel;			//VIP等级
	public int	VIPExp;				//VIP成长值
	public int	NextVIPExp;			//VIP成长值
	public long	Coupon;				//玩家游戏券
	public long	Score;				//玩家游戏币
	public long	GoldIngots;			//玩家元宝
	public int	BatteryID;			//玩家炮台编号
	public int	BatteryLevel;		//炮台等级
	public int	JingHua;			//镜画值
	public int	NoWordBook;			//无字书

	/// <summary>
	/// 0 means the player has no club, and the no-club icon is shown.
	/// </summary>
	public int	ClubID;				//俱乐部ID
	public string	ClubName;		//俱乐部名称
	/// <summary>
	/// Kept as a string because it is appended directly into an icon URL.
	/// </summary>
	public string	ClubLogo;		//俱乐部LOGO
	public string	ClubRole;		//俱乐部职务
	public int	ClubLevel;			//俱乐部等级
	public  int Credit;				//抽奖券数量
	public int	Gender;				//性别
}

 public class UserGetBenefitsData {
    public int ARcounts;        //奖金总个数
    public int ISecond;         //距离下次领取时间
    public DateTime CTime;      //下次领取时间
}

public class UserGetBenefitsInfoData {
    public int MaxNumber;       //当天可领取次数
    public int Number;          //破产补助总个数
}

public class FortEquipmentId {
    public int EPID;            //装备ID
    public int BatteryID;       //炮台ID
    public int DFID;            //防具ID
    public int MagicId;         //道具ID  法宝ID
    public int YuanSoulId;      //元神ID 灵犀镜Id
}
