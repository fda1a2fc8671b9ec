/*
 * Shows the match defeat popup from the End_lose_biwu panel. OnOpen takes an optional
 * LoseMatchData from element 0 of the form data, and charge writes rank and rise as text. With an
 * empty data array, the fields keep their defaults or the previous open's values, since Instance
 * keeps one object.
 */
using FairyGUI;
using UnityEngine;

public class LoseMatchData
{
    public int rankNum;
    public int upRandNum;
}

public class PvpMatchLose : BaseUIForm
{
    //private
    private GTextField paimin_num;
    private GTextField rise_num;

    private GButton close;

    

    //3.实例
    private static PvpMatchLose _instance;
    public static PvpMatchLose Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PvpMatchLose();
                _instance.FormMode = UIFormMode.Popup;
            }
            return PvpMatchLose._instance;
        }

    }

    //public
    public int rankNum = 125;
    public int upRandNum = 15;

    protected override void OnInit()
    {

        contentPane = UIPackage.CreateObject("pvpPackage", "End_lose_biwu").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        paimin_num = contentPane.GetChild("paimin_num").asTextField;
        rise_num = contentPane.GetChild("rise_num").asTextField;
        close = contentPane.GetChild("close").asButton;

        close.onClick.Set(CloseLose);
    }

    protected override void OnOpen()
    {
        object[] mysArr = (object[])this.data;

        if (mysArr.Length > 0)
        {
            // Element 0 must be a LoseMatchData; any other type makes this cast throw.
            LoseMatchData loseData = (LoseMatchData)mysArr[0];
            rankNum = loseData.rankNum;
            upRandNum = loseData.upRandNum;
        }
        charge();
    }

    void charge()
    {
        paimin_num.text = rankNum.ToString();
        rise_num.text = upRandNum.ToString();
    }

    /// <summary>
    /// Closes the form named End_lose_biwu before requesting the scene change.
    /// </summary>
    static void CloseLose()
    {
        UIManager.Instance.CloseOrReturnUIForms("End_lose_biwu");
        EntityManager.Inst.ChangeSceneToBack();
    }

}
