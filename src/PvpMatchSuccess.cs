/*
 * Shows the match victory popup. OnOpen takes an optional SuccessMatchData from element 0 of the
 * form data, and charge writes rank and rise as text. _gift then shows or hides the reward area
 * based on EntityManager.giftData, which PvpLoading stores before battles of any type other than
 * 8.
 */
using UnityEngine;
using FairyGUI;
public class SuccessMatchData
{
    public int rankNum;
    public int upRandNum;
}

public class PvpMatchSuccess : BaseUIForm
{

    //private
    private GTextField paimin_num;
    private GTextField rise_num;

    private GButton close;

    private GObject zhangli_bg1;
    private GTextField jiang_tip;
    private GList list;

    public int rankNum;
    public int upRandNum;

    //3.实例
    private static PvpMatchSuccess _instance;
    public static PvpMatchSuccess Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PvpMatchSuccess();
                _instance.FormMode = UIFormMode.Popup;
            }
            return PvpMatchSuccess._instance;
        }

    }


    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("pvpPackage", "End_seccess_biwu").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        paimin_num = contentPane.GetChild("paimin_num").asTextField;
        rise_num = contentPane.GetChild("rise_num").asTextField;
        close = contentPane.GetChild("close").asButton;

        zhangli_bg1 = contentPane.GetChild("zhangli_bg1");
        jiang_tip = contentPane.GetChild("jiang_tip").asTextField;
        list = contentPane.GetChild("list").asList;

        close.onClick.Set(CloseLose);
    }


    protected override void OnOpen()
    {
        object[] mysArr = (object[])this.data;

        if (mysArr.Length > 0)
        {
            SuccessMatchData loseData = (SuccessMatchData)mysArr[0];
            rankNum = loseData.rankNum;
            upRandNum = loseData.upRandNum;
        }
        charge();

    }

    void charge()
    {
        paimin_num.text = rankNum.ToString();
        rise_num.text = upRandNum.ToString();
        _gift(EntityManager.giftData);
    }

    void _gift(GiftData giftdata)
    {
        // The background, tip and list appear only for a non-null gift with a positive GiftID. A
        // null gift or a GiftID of 0 hides all three.
        bool flag = giftdata != null && giftdata.GiftID > 0;
        zhangli_bg1.visible = flag;
        jiang_tip.visible = flag;
        list.visible = flag;
        if (flag)
        {
            // Only the list's first existing child is filled, so the panel must already hold at
            // least one list item. The prop row looked up by GiftID supplies the icon name and the
            // quality for the frame resource, so quality 3 gives pz_box3.
            var item = list.GetChildAt(0).asCom;
            var prop = LoadTables.GetInstance().GetValue<PropTable>(giftdata.GiftID);
            item.GetChild("num1").asTextField.text = giftdata.GiftNOD.ToString();
            item.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", prop.Pic);
            item.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", prop.Quality);
        }
    }

    /// <summary>
    /// Closes the form named End_seccess_biwu before requesting the scene change.
    /// </summary>
    static void CloseLose()
    {
        UIManager.Instance.CloseOrReturnUIForms("End_seccess_biwu");
        EntityManager.Inst.ChangeSceneToBack();
    }

}
