/*
 * Shows the defeat popup built from the End_lose panel. OnInit caches its three number fields and
 * binds the close button. OnOpen takes an optional LoseData from element 0 of the form data, and
 * charge writes its values as text. With an empty data array, the fields keep their defaults or
 * the previous open's values, since Instance keeps one object.
 */
using FairyGUI;
using UnityEngine;

public class LoseData
{
    public int tatalPointNum;
    public int rankNum;
    public int upRandNum;
}

public class PvpLose : BaseUIForm
{
    //private
    private GTextField jifen_num;
    private GTextField paimin_num;
    private GTextField rise_num;

    private GButton close;

    

    //3.实例
    private static PvpLose _instance;
    public static PvpLose Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PvpLose();
                _instance.FormMode = UIFormMode.Popup;
            }
            return PvpLose._instance;
        }

    }

    //public
    public int tatalPointNum = 7999;
    public int rankNum = 125;
    public int upRandNum = 15;

    protected override void OnInit()
    {

        contentPane = UIPackage.CreateObject("pvpPackage", "End_lose").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        jifen_num = contentPane.GetChild("jifen_num").asTextField;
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
            // Element 0 must be a LoseData; any other type makes this cast throw.
            LoseData loseData = (LoseData)mysArr[0];
            tatalPointNum = loseData.tatalPointNum;
            rankNum = loseData.rankNum;
            upRandNum = loseData.upRandNum;
        }
        charge();
    }

    void charge()
    {
        jifen_num.text = tatalPointNum.ToString();
        paimin_num.text = rankNum.ToString();
        rise_num.text = upRandNum.ToString();
    }

    /// <summary>
    /// Static, so it is bound without capturing the instance. It closes the form named End_lose
    /// before requesting the scene change.
    /// </summary>
    static void CloseLose()
    {
        UIManager.Instance.CloseOrReturnUIForms("End_lose");
        EntityManager.Inst.ChangeSceneToBack();
    }

}
