/*
 * Shows the mountain leaderboard and the player's own reward. Each showing takes the reward data
 * from ClassicMode and starts an HTTP request for the ranking, whose callback sets the rank list
 * count. It then calls RefreshInfo at once for the reward cells, the claim button and the layer
 * text. Rank cells are MountainRankItem instances filled with MountainRankData entries. Claiming
 * posts to the server and, on success, marks the shared reward data as claimed and opens the
 * reward panel.
 */
using System.Collections.Generic;
using FairyGUI;
using Newtonsoft.Json;

public class MountainRank : BaseUIForm
{
    GList rankList, giftList;
    GTextField desc;
    GButton getBtn;
    List<MountainRankData> rankData;
    MountainRewardData rewardData;

    private static MountainRank _instance;
    public static MountainRank Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MountainRank();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RoomPackage", "mountain_Rank").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent Content = contentPane.GetChild("Content").asCom;
        rankList = Content.GetChild("ItemList").asList;
        giftList = Content.GetChild("gift_list").asList;
        desc = Content.GetChild("guan_tip").asTextField;
        getBtn = Content.GetChild("get_gift").asButton;
        Content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
        rankList.itemRenderer = OnRankIconRanderer;
        giftList.itemRenderer = OnGiftRender;
        getBtn.onClick.Set(Receive);
        Content.GetChild("get_other").onClick.Set(GoToOther);

    }


    protected override void OnFormShown()
    {
        base.OnFormShown();
        rewardData = ClassicMode.Instance.mountainRewardData;
        // The ranking arrives in a callback, so the rank list keeps its previous count until the
        // response comes. A code other than 0 only shows the server message and leaves the list as
        // it was.
        Singleton<HttpHelper>.Instance.requestMountainRank<List<MountainRankData>>(
                "InterfaceQpApi/CalabashFish/PeakList.aspx",
                (_text) =>
                {
                    if (_text.code == 0)
                    {
                        if (_text.data != null)
                        {
                            rankData = (List<MountainRankData>)_text.data;
                            rankList.numItems = rankData.Count;
                        }
                        else
                        {
                            rankList.numItems = 0;
                        }
                    }else
                    {
                        TipsBox.Instance.ShowTipsBox(_text.msg);
                    }
                },
                MainUI.LoginMsg.dwUserID.ToString(),
                "1", "100"
                );

        // RefreshInfo does not wait for the ranking request. It only needs rewardData, which must
        // be non-null at this point.
        RefreshInfo();
    }
    void RefreshInfo()
    {
        giftList.numItems = rewardData.UserPropList.Count;
        // The button is grayed when Status is 1 or there are no props to claim, and Receive treats
        // a grayed button as disabled. Status also picks the title text, from string-table entry
        // 106 or 101.
        getBtn.grayed = rewardData.Status == 1|| rewardData.UserPropList.Count == 0;
        getBtn.title = rewardData.Status == 1 ? LoadTables.GetInstance().GetValue<Game_StringTable>(106).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(101).msg;
        desc.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(387).msg, rewardData.Layer);
    }
    void OnRankIconRanderer(int index, GObject item)
    {
        MountainRankItem rankItem = (MountainRankItem)item;
        rankItem.SetData(rankData[index]);
    }
    void OnGiftRender(int index, GObject item)
    {
        PropTable tab = LoadTables.GetInstance().GetValue<PropTable>(rewardData.UserPropList[index].GiftID);
        item.asCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", tab.Pic);
        item.asCom.GetChild("box").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", tab.Quality);
        item.asCom.GetChild("num").asTextField.text = rewardData.UserPropList[index].GiftNOD.ToString();
        item.onClick.Set(() => { TipsBox.Instance.ShowItemTipsPanel(tab); });
    }

    /// <summary>
    /// The success callback writes Status = 1 on ClassicMode's reward object, the one rewardData
    /// was taken from when the form was shown. RefreshInfo then grays the button, and the reward
    /// panel receives the prop list.
    /// </summary>
    void Receive()
    {
        if(!getBtn.grayed)
        Singleton<HttpHelper>.Instance.requestUIDTime<string>(
                "InterfaceQpApi/CalabashFish/ReceiveAward.aspx",
                ((_text) =>
                {
                    if (_text.code == 0)
                    {
                        ClassicMode.Instance.mountainRewardData.Status = 1;
                        RefreshInfo();
                        UIManager.Instance.ShowUIForms("ReceiveRewardPanel", rewardData.UserPropList);
                    }
                }),
                MainUI.LoginMsg.dwUserID.ToString());
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("MountainRank");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("MountainRank");
    }
    void GoToOther()
    {
        if (rewardData == null) return;
        UIManager.Instance.ShowUIForms("MountainRewardPanel");
    }
}

public class MountainRankData
{
  public int Ranking, UserId, GateId, FaceID;
  public string NickName;
  /// <summary>
  /// MountainRankItem treats this value as milliseconds, dividing it by 1000 before formatting.
  /// </summary>
  public long SpendTime;
}
public class MountainRewardData
{
    public int Layer, BreakthroughDanNumber, BreakthroughDanPrice, Discount, Status;
    public List<Gift> UserPropList;
}
