/*
 * Previews the rewards of each mountain layer. Each time the form is shown, it requests the layer
 * list over HTTP with the user id and renders one row per layer, with a nested gift list. It then
 * selects the row whose Layer matches the player's own data in ClassicMode. On an error a tip is
 * shown and the previous rows are kept.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 葫芦山奖励预览：每一层的奖励，本人所在的层（ClassicMode.mountainRewardData.Layer）选中。
/// </summary>
public class MountainRewardPanel : BaseUIForm
{
    GList layerList;
    List<MountainRewardData> layers = new List<MountainRewardData>();

    static MountainRewardPanel instance;

    public static MountainRewardPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MountainRewardPanel();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("RoomPackage", "mountain_reward").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        GComponent content = contentPane.GetChild("Content").asCom;
        layerList = content.GetChild("layerList").asList;
        layerList.itemRenderer = OnLayerRender;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(close);
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        Singleton<HttpHelper>.Instance.requestUID<List<MountainRewardData>>("InterfaceQpApi/CalabashFish/PeakRewardList.aspx", result =>
        {
            if (result.code != 0)
            {
                TipsBox.Instance.ShowTipsBox(result.msg);
                return;
            }
            // Null data becomes an empty list, so numItems is 0.
            layers = result.data == null ? new List<MountainRewardData>() : (List<MountainRewardData>)result.data;
            layerList.numItems = layers.Count;
            MountainRewardData mine = ClassicMode.Instance.mountainRewardData;
            // Set after numItems so the row exists. With no own data, or no matching layer, the
            // index is -1 and nothing is selected.
            layerList.selectedIndex = mine == null ? -1 : layers.FindIndex(l => l.Layer == mine.Layer);
        }, MainUI.LoginMsg.dwUserID.ToString());
    }

    void OnLayerRender(int index, GObject item)
    {
        MountainRewardData layer = layers[index];
        GComponent row = item.asCom;
        // String 387 takes the layer number as its {0}.
        row.GetChild("layer").text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(387).msg, layer.Layer);
        GList gifts = row.GetChild("gift_list").asList;
        // The renderer is replaced on each row render and captures that row's layer, so a recycled
        // row lists its own gifts.
        gifts.itemRenderer = (i, gift) => ((ChapterRewardItem)gift).SetData(layer.UserPropList[i].GiftID, layer.UserPropList[i].GiftNOD);
        gifts.numItems = layer.UserPropList.Count;
    }

    protected override void OnFormHidden()
    {
        // Hiding removes the form from UIManager rather than only closing it.
        UIManager.Instance.RemoveUIForm("MountainRewardPanel");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("MountainRewardPanel");
    }
}
