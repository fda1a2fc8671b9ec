/*
 * Arena victory popup. The opener passes a SuccessData as the first element of the form's data
 * array. OnOpen copies its five numbers into the public fields, then writes those fields to the
 * text widgets, so opening with an empty array shows the previous fight's values. Closing removes
 * the popup and leaves the scene.
 */
using FairyGUI;

/// <summary>
/// 擂台赛胜利弹窗（"End_seccess"）：本场积分、连胜奖励、终结奖励、排名和排名变化；没有数据时保持上次的值。
/// </summary>
public class PvpSuccess : BaseUIForm
{
    private GTextField jifen_num;
    private GTextField con_num;
    private GTextField end_num;
    private GTextField paimin_num;
    private GTextField rise_num;

    private static PvpSuccess _instance;
    public static PvpSuccess Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PvpSuccess();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    /// <summary>
    /// These are the last values shown. They persist from one opening to the next because the form
    /// is a lazily created singleton.
    /// </summary>
    public int tatalPointNum;
    public int conRewardNum;
    public int endRewardNum;
    public int rankNum;
    public int upRandNum;

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("pvpPackage", "End_seccess").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        jifen_num = contentPane.GetChild("jifen_num").asTextField;
        con_num = contentPane.GetChild("con_num").asTextField;
        end_num = contentPane.GetChild("end_num").asTextField;
        paimin_num = contentPane.GetChild("paimin_num").asTextField;
        rise_num = contentPane.GetChild("rise_num").asTextField;
        contentPane.GetChild("close").onClick.Set(CloseSuccess);
    }

    protected override void OnOpen()
    {
        // data must be a non-null object[], and its first element, when present, must be a
        // SuccessData.
        object[] mysArr = (object[])this.data;

        if (mysArr.Length > 0)
        {
            SuccessData successData = (SuccessData)mysArr[0];
            tatalPointNum = successData.tatalPointNum;
            conRewardNum = successData.conRewardNum;
            endRewardNum = successData.endRewardNum;
            rankNum = successData.rankNum;
            upRandNum = successData.upRandNum;
        }
        jifen_num.text = tatalPointNum.ToString();
        con_num.text = conRewardNum.ToString();
        end_num.text = endRewardNum.ToString();
        paimin_num.text = rankNum.ToString();
        rise_num.text = upRandNum.ToString();
    }

    /// <summary>
    /// 关闭弹窗，离开擂台场景
    /// </summary>
    static void CloseSuccess()
    {
        UIManager.Instance.CloseOrReturnUIForms("End_seccess");
        EntityManager.Inst.ChangeSceneToBack();
    }
}
