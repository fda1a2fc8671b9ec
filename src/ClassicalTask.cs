/*
 * Wraps the classic task panel. The constructor caches its child widgets and hooks the reward list
 * renderer, and SetData then fills the fish icon, progress, time and rewards from a task-start
 * message.
 */
using FairyGUI;

public class ClassicalTask
{
	public GTextField timerText;
	public GTextField timerText2;
	public GTextField progressText;
	GLoader icon;
	GList rewardList;
	CMD_S_GameTaskStart data;

	public ClassicalTask(GComponent value)
	{
		GComponent target = value.GetChild("target").asCom;
		icon = target.GetChild("icon").asLoader;
		progressText = target.GetChild("num").asTextField;
		timerText = value.GetChild("times").asTextField;
		timerText2 = value.GetChild("times2").asTextField;
		rewardList = value.GetChild("prize").asList;

		rewardList.itemRenderer = RewardListItemRenderer;
	}

	void RewardListItemRenderer(int index, GObject obj)
	{
		ClassicalTaskRewardItem item = (ClassicalTaskRewardItem) obj;
		item.SetItem(index, data.ValidTaskInfos()[index].propId, data.ValidTaskInfos()[index].propCount);
	}

	/// <summary>
	/// Must run before the list renders, since the renderer reads data. Setting numItems to the
	/// ValidTaskInfos count rebuilds the rows, and progress restarts at zero, e.g. "0/20".
	/// </summary>
	public void SetData(CMD_S_GameTaskStart value)
	{
		this.data = value;
		icon.url = string.Format("ui://GameuiPackage/{0}", LoadTables.GetInstance().GetValue<FishTable>(data.fish_kind_id).resource2DID);
		progressText.text = "0/" + value.task_count;
		timerText.text = timerText2.text=FishingUtility.FormatSeconds_m_s(value.task_time);
		rewardList.numItems = value.ValidTaskInfos().Count;
	}
}
