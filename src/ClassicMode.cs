using FairyGUI;

/// <summary>
/// 葫芦山（经典模式）：本人所在层数和层奖励（mountainRewardData，排行榜 MountainRank 也读它），
/// 排行榜和奖励预览的入口。
/// </summary>
public class ClassicMode : BaseUIForm
{
    private GTextField layer;
    private GTextField danNumber;

    /// <summary>
    /// 本人的层数和层奖励（InterfaceQpApi/CalabashFish/PeakInfo.aspx）。
    /// </summary>
    public MountainRewardData mountainRewardData;

    private static ClassicMode instance;

    public static ClassicMode Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClassicMode();
                instance.FormMode = UIFormMode.Normal;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RoomPackage", "select_mountain").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        layer = contentPane.GetChild("layer").asTextField;
        danNumber = contentPane.GetChild("dan_num").asTextField;
        contentPane.GetChild("rank").onClick.Set(() => UIManager.Instance.ShowUIForms("MountainRank"));
        contentPane.GetChild("reward").onClick.Set(() => UIManager.Instance.ShowUIForms("MountainRewardPanel"));
        contentPane.GetChild("back").onClick.Set(close);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Singleton<HttpHelper>.Instance.requestUIDTime<MountainRewardData>("InterfaceQpApi/CalabashFish/PeakInfo.aspx", result =>
        {
            if (result.code == 0)
            {
                mountainRewardData = (MountainRewardData)result.data;
                layer.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(387).msg, mountainRewardData.Layer);
                danNumber.text = mountainRewardData.BreakthroughDanNumber.ToString();
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(result.msg);
            }
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    protected override void lq()
    {
        UIManager.Instance.RemoveUIForm("ClassicMode");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ClassicMode");
    }
}
