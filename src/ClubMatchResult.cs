/*
 * Two lazily built instances share this class, one per package component name. The name picks the
 * component in OnInit and is also the key used to close. OnOpen reads an object array from data:
 * rank and match points first and the guild total last, with the two reward values at positions 2
 * and 3 when there are more than three entries. Closing also sends the entity scene back.
 */
using FairyGUI;

/// <summary>
/// 帮会赛一场的结果弹窗，胜（"End_gvg_seccess"：排名、本场积分、参与奖励、终结奖励、帮会积分）
/// 和负（"End_gvg_lose"：排名、本场积分、帮会积分）共用，按打开的名字取界面
/// </summary>
public class ClubMatchResult : BaseUIForm
{
    private readonly string formName;
    private GTextField paimin_num;
    private GTextField jifen_num;
    private GTextField con_num;
    private GTextField end_num;
    private GTextField club_num;

    private static ClubMatchResult success;
    private static ClubMatchResult lose;

    public static ClubMatchResult Success
    {
        get
        {
            if (success == null)
            {
                success = new ClubMatchResult("End_gvg_seccess");
            }
            return success;
        }
    }

    public static ClubMatchResult Lose
    {
        get
        {
            if (lose == null)
            {
                lose = new ClubMatchResult("End_gvg_lose");
            }
            return lose;
        }
    }

    /// <summary>
    /// Private, so Success and Lose are the only instances; Popup mode is set here instead of in
    /// the getters.
    /// </summary>
    private ClubMatchResult(string formName)
    {
        this.formName = formName;
        FormMode = UIFormMode.Popup;
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("pvpPackage", formName).asCom;
        UIUtility.Instance.SetUISize(contentPane);

        paimin_num = contentPane.GetChild("paimin_num").asTextField;
        jifen_num = contentPane.GetChild("jifen_num").asTextField;
        con_num = contentPane.GetChild("con_num").asTextField;
        end_num = contentPane.GetChild("end_num").asTextField;
        club_num = contentPane.GetChild("club_num").asTextField;
        contentPane.GetChild("close").onClick.Set(CloseResult);
    }

    /// <summary>
    /// 胜：排名、本场积分、参与奖励、终结奖励、帮会积分；负：排名、本场积分、帮会积分
    /// </summary>
    protected override void OnOpen()
    {
        object[] args = (object[])this.data;
        paimin_num.text = args[0].ToString();
        jifen_num.text = args[1].ToString();
        // With {5, 120, 300, 50, 900} there are five entries, so the rewards show 300 and 50 and
        // the club field shows 900. With {5, 120, 900} the reward fields hide and the club field
        // still shows 900.
        bool isSuccess = args.Length > 3;
        con_num.visible = end_num.visible = isSuccess;
        if (isSuccess)
        {
            con_num.text = args[2].ToString();
            end_num.text = args[3].ToString();
        }
        // The guild total is always read from the last entry, whatever the array length.
        club_num.text = args[args.Length - 1].ToString();
    }

    /// <summary>
    /// 关闭弹窗，离开擂台场景
    /// </summary>
    private void CloseResult()
    {
        UIManager.Instance.CloseOrReturnUIForms(formName);
        EntityManager.Inst.ChangeSceneToBack();
    }
}
