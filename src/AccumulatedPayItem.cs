/*
 * Shows one reward tier: setData fills the point label, a progress bar capped at the tier's points
 * and the state controller, then sizes the reward list. The list's renderer reads each reward from
 * the stored info. ConstructFromXML must run before setData, because it binds the children and the
 * renderer.
 */
using FairyGUI;

/// <summary>
/// One tier of the accumulated pay activity: the points it needs, its rewards and whether it can
/// be claimed (status 1) or was claimed (status 2).
/// </summary>
public class AccumulatedPayItem : GComponent
{
    private GTextField pointText;
    private GProgressBar progress;
    private GList rewardList;
    private Controller state;
    private AccumulatedPayInfo info;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        pointText = GetChild("point").asTextField;
        progress = GetChild("progress").asProgress;
        rewardList = GetChild("list").asList;
        state = GetController("state");
        rewardList.itemRenderer = RenderReward;
    }

    public void setData(AccumulatedPayInfo payInfo, int chargePoint)
    {
        info = payInfo;
        pointText.text = payInfo.point.ToString();
        progress.max = payInfo.point;
        // Clamps progress to the tier's points. For example, 150 charged against a 100-point tier
        // shows a full bar at 100 rather than overflowing.
        progress.value = chargePoint < payInfo.point ? chargePoint : payInfo.point;
        state.selectedIndex = payInfo.status;
        rewardList.numItems = payInfo.items == null ? 0 : payInfo.items.Count;
    }

    private void RenderReward(int index, GObject item)
    {
        PropTable prop = LoadTables.GetInstance().GetValue<PropTable>(info.items[index].GiftID);
        item.asCom.GetChild("icon").asLoader.url = "ui://HuluUi/" + prop.Pic;
        item.asCom.GetChild("num").asTextField.text = info.items[index].GiftNOD.ToString();
    }
}
