/*
 * Level target panel. The constructor caches the star, time and target widgets, and SetData loads
 * a GroupList_GateTable group and resets per-target kill counts. The Killed overloads advance
 * those counts and rebuild the list, and they read data, so SetData must come first.
 */
using FairyGUI;
using System.Collections.Generic;

public class GateTarget
{
	public GTextField timerText;
	public GTextField timerText2;
	public GTextField limitText;

	GList targetList;
	GroupList_GateTable data;
	List<int> counts = new List<int>();
	public GImage[] stars = new GImage[3];

	public GateTarget(GComponent value)
	{
		targetList = value.GetChild("target").asList;
		for (int i = 0; i < stars.Length; ++i)
		{
			stars[i] = value.GetChild("star" + (i + 1)).asImage;
		}
		limitText = value.GetChild("use_time").asTextField;
		timerText = value.GetChild("times").asTextField;
		timerText2 = value.GetChild("times2").asTextField;

		targetList.itemRenderer = OnGateTargetItemRenderer;
	}

	void OnGateTargetItemRenderer(int index, GObject obj)
	{
		GateTargetItem item = (GateTargetItem) obj;
		// AppiontFish, counts and Num are read at the same index, so AppiontFish must hold at
		// least Num.Count entries.
		item.SetItem(index, data.AppiontFish[index], counts[index], data.Num[index]);
	}

	public void SetData(int value)
	{
		UnityEngine.Debug.Log("gateTarget SetData, paramGroupID: " + value);
		data = LoadTables.GetInstance().GetValue<GroupList_GateTable>(value);
		for (int i = 0; i < stars.Length; ++i)
		{
			stars[i].grayed = false;
		}
		//星星复原
		limitText.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(82).msg, data.WinTime3 / 1000);
		timerText.text = timerText2.text = FishingUtility.FormatSeconds_m_s(data.WinTime1 / 1000);
		counts.Clear();
		for (int i = 0; i < data.Num.Count; ++i)
		{
			counts.Add(0);
		}
		UnityEngine.Debug.Log("_data.Num.Count: " + data.Num.Count);
		targetList.numItems = data.Num.Count;
	}

	public void Killed(uint fType)
	{
		// Only the first entry that matches the kind, or is a 0 wildcard, gains one.
		for (int i = 0; i < data.AppiontFish.Count; ++i)
		{
			if(data.AppiontFish[i]==0|| data.AppiontFish[i] == fType)
			{
				counts[i]++;
				targetList.numItems = data.Num.Count;
				break;
			}
		}
	}

	public void Killed(uint fType, int count)
	{
		// Wildcard entries before the matching kind add count, the match is set to count, and the
		// loop stops. E.g. AppiontFish [0, 7, 0] with kind 7 and count 5 gives counts[0] plus 5,
		// counts[1] equal to 5, and counts[2] unchanged.
		for (int i = 0; i < data.AppiontFish.Count; ++i)
		{
			if (data.AppiontFish[i] == 0)
			{
				counts[i]+= count;
			}
			else if (data.AppiontFish[i] == fType)
			{
				counts[i] = count;
				targetList.numItems = data.Num.Count;
				break;
			}
		}
		targetList.numItems = data.Num.Count;
	}
}
