/*
 * One row of the fish list. SetData shows the fish's name, its multiple and an icon. The "see"
 * button gathers the distinct items the fish can drop and opens GetItemPanel with them, or shows a
 * tip when there are none.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

public class FishListItem: GComponent
{
    List<int> dropItemId = new List<int>();
    GTextField fishName;
    GTextField rate;
    GLoader fishIcon;
    GButton detailed;
    FishTable fish;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        fishIcon = GetChild("icon").asLoader;
        fishName = GetChild("name").asTextField;
        rate = GetChild("bei").asTextField;
        detailed = GetChild("see").asButton;
        detailed.onClick.Set(ShowDropItem);
    }

    public void SetData(FishTable fish)
    {
        this.fish = fish;
        fishName.text = fish.name;
        rate.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(189).msg, fish.multiple);
        // The icon comes from the FishTable row keyed by fish_kind_id, not from the passed row
        // itself.
        fishIcon.url = string.Format("ui://GameuiPackage/{0}", LoadTables.GetInstance().GetValue<FishTable>(fish.fish_kind_id).resource2DID);
    }

    void ShowDropItem()
    {
        // The list is rebuilt from scratch on each click.
        dropItemId.Clear();
       
        if (fish.rewardType != 0)
        {
            var dropItem = LoadTables.GetInstance().GetDict<FishDropRewardTable>();
            foreach (FishDropRewardTable i in dropItem.Values)
            {
                // Keeps entries of this fish's reward id that have a non-zero count and a non-zero
                // prop id, each prop id only once.
                if (i.fishDropRewardID == fish.rewardID && i.count != 0&&!dropItemId.Contains(i.propKindID)&&i.propKindID!=0)
                {
                    dropItemId.Add(i.propKindID);
                }
            }
        }

        if (dropItemId.Count != 0)
        {
            UIManager.Instance.ShowUIForms("GetItemPanel", new object[] { dropItemId });
        }
        else
        {
            // A fish with rewardType 0, or with no matching entries, shows string 200.
            TipsBox.Instance.ShowTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>(200).msg);
        }
    }
}
