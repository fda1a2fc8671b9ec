/*
 * Popup for offline rewards. SetData stores the OfflineRewardData, and OnOpen reads it, so SetData
 * must come first. OnOpen shows the offline time and the gift list. The get button claims the
 * reward over HTTP. On success the form closes and ReceiveRewardPanel opens with the returned
 * gifts; on failure the server message is shown.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 离线奖励：登录时有离线奖励就由 MainUI 打开，显示离线时长和奖励，领取后显示获得的奖励。
/// </summary>
public class OffLineReward : BaseUIForm
{
    private GTextField time;
    private GList rewardList;
    private OfflineRewardData rewardData;

    private static OffLineReward instance;

    public static OffLineReward Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new OffLineReward();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    /// <summary>
    /// The first argument is the OfflineRewardData to show.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            // With no arguments, the previous data is kept.
            rewardData = (OfflineRewardData)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("MainuiPackage", "offline_reward").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        time = content.GetChild("time").asTextField;
        rewardList = content.GetChild("gift_list").asList;
        rewardList.itemRenderer = ListRender;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        content.GetChild("get").onClick.Set(receive);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // OfflineTime is split by 60 into quotient and remainder for string 2003's two
        // placeholders; 135 gives 2 and 15.
        time.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(2003).msg, rewardData.OfflineTime / 60, rewardData.OfflineTime % 60);
        // A null gift list shows no rows.
        rewardList.numItems = rewardData.UserPropList == null ? 0 : rewardData.UserPropList.Count;
    }

    private void ListRender(int index, GObject item)
    {
        ((ItemIcon)item).setData(rewardData.UserPropList[index].GiftID, rewardData.UserPropList[index].GiftNOD);
    }

    /// <summary>
    /// 领取离线奖励
    /// </summary>
    private void receive()
    {
        Singleton<HttpHelper>.Instance.requestUIDTime<List<Gift>>("InterfaceQpApi/OfflineAwardReceive.aspx", result =>
        {
            if (result.code == 0)
            {
                // The form closes before the next panel opens with the gifts the server returned.
                close();
                UIManager.Instance.ShowUIForms("ReceiveRewardPanel", (List<Gift>)result.data);
            }
            else
            {
                TipsBox.Instance.ShowTipsBox(result.msg);
            }
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    protected override void OnFormHidden()
    {
        // Hiding removes the form from UIManager rather than only closing it.
        UIManager.Instance.RemoveUIForm("OffLineReward");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("OffLineReward");
    }
}
