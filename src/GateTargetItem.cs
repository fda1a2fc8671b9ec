/*
 * Target cell that shows a fish icon and progress, e.g. 3 of 10 as "3/10".
 */
using FairyGUI;

public class GateTargetItem : GComponent
{
	GLoader icon;
	GTextField countText;

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		icon = GetChild("icon").asLoader;
		countText = GetChild("num").asTextField;
	}

	public void SetItem(int index, int fishKindID ,int fishCount,int totalCount)
	{
		// Kind 0 marks a target that any fish counts toward, so it gets the generic monster0 icon
		// instead of a FishTable lookup.
		if (fishKindID != 0)
		{
			icon.url = string.Format("ui://GameuiPackage/{0}",LoadTables.GetInstance().GetValue<FishTable>(fishKindID).resource2DID);
		}
		else
		{
			icon.url = "ui://GameuiPackage/monster0";
		}

		UnityEngine.Debug.Log("index: " + index + " ,fishKindID: " + fishKindID);
		UnityEngine.Debug.Log("  countText: "+ countText + " ,fishCount: " + fishCount + " ,totalCount: " + totalCount);
		countText.text = string.Format("{0}/{1}", fishCount, totalCount);
	}
}
