/*
 * Popup shown when the arena tutorial ends in a loss. OnInit builds the panel once and wires the
 * close button. Each OnOpen rereads the score, the new rank and the rank change from
 * EntityManager's static fields, so those fields must be set before the form opens. Closing
 * removes the popup and leaves the scene.
 */
using FairyGUI;

/// <summary>
/// 擂台教程结束时的失败弹窗（"End_lose_guide"）：教程写好的积分、排名和排名变化（EntityManager 的结果字段）
/// </summary>
public class PvpGuideLose : BaseUIForm
{
    private GTextField jifen_num;
    private GTextField paimin_num;
    private GTextField rise_num;

    private static PvpGuideLose _instance;
    public static PvpGuideLose Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PvpGuideLose();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("pvpPackage", "End_lose_guide").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        jifen_num = contentPane.GetChild("jifen_num").asTextField;
        paimin_num = contentPane.GetChild("paimin_num").asTextField;
        rise_num = contentPane.GetChild("rise_num").asTextField;
        contentPane.GetChild("close").onClick.Set(CloseLose);
    }

    protected override void OnOpen()
    {
        jifen_num.text = EntityManager.RewardIntegral.ToString();
        paimin_num.text = EntityManager.NewRanking.ToString();
        // The change is new rank minus old rank: going from rank 120 to 100 shows -20, so a climb
        // reads as a negative number.
        rise_num.text = (EntityManager.NewRanking - EntityManager.HistoryRanking).ToString();
    }

    /// <summary>
    /// 关闭弹窗，离开擂台场景
    /// </summary>
    static void CloseLose()
    {
        UIManager.Instance.CloseOrReturnUIForms("End_lose_guide");
        EntityManager.Inst.ChangeSceneToBack();
    }
}
