/*
 * Provides two button cells for a battery picker. SelectBatteryItem shows one owned battery with
 * its combat power, grade art, name and lock state. SelectFinishBatteryItem shows one battle slot,
 * either filled with a battery icon or empty with a slot number. Both keep the BatteryData they
 * were given and expose it along with the icon url, so the picker panel can start drags and match
 * selections. On an owned item, a lockflag of 1 makes it draggable.
 */
using DG.Tweening;
using FairyGUI;
using System;

public class SelectBatteryItem : GButton
{
    private GLoader icon;
    private GTextField count;
    private GTextField nameField;
    private GLoader quality;
    /// <summary>
    /// Lock controller: page 0 when lockflag is 1, page 1 otherwise, and page 2 while the battery
    /// sits in a battle slot.
    /// </summary>
    private Controller State_Ctrol;
    int index;
    BatteryData myBatteryData;
    bool fight;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("icon").asLoader;
        count = GetChild("zhanli_num").asTextField;
        nameField = GetChild("name").asTextField;
        quality = GetChild("bg").asLoader;
        State_Ctrol = GetController("lock");
    }
    public void SetData(int index, BatteryData batteryData)
    {
        // A fresh bind clears the battle mark; the panel sets it again through SetState.
        fight = false;
        myBatteryData = batteryData;
        this.draggable = batteryData.lockflag == 1;
        CannonResTable battery = LoadTables.GetInstance().GetValue<CannonResTable>(batteryData.id);
        // The grade rises every ten levels, rounding up. Levels 0 to 10 use pao_b1, 11 to 20 use
        // pao_b2, and level 25 gives pao_b3.
        quality.url = batteryData.level == 0 ? "ui://HLTrainPackage/pao_b1" : string.Format("ui://HLTrainPackage/pao_b{0}", batteryData.level % 10 == 0 ? batteryData.level / 10 : batteryData.level / 10 + 1);
        icon.url = string.Format("ui://HLTrainPackage/{0}", battery.cannonFightMod);
        count.text = batteryData.TotalCE().ToString();
        // Recomputes the same ten-level grade and passes it to the name formatter.
        int level = batteryData.level % 10 == 0 ? batteryData.level / 10 : batteryData.level / 10 + 1;
        nameField.text = UIUtility.Instance.GetQualityCannonName(level, LoadTables.GetInstance().GetValue<CannonTable>(batteryData.id).cannonName, true);
        State_Ctrol.selectedIndex = batteryData.lockflag == 1 ? 0 : 1;
        this.index = index;
    }
    public void SetState(bool isFight)
    {
        fight = isFight;
        // Leaving battle falls back to the lock page taken from the bound data.
        State_Ctrol.selectedIndex = isFight ? 2 : myBatteryData.lockflag == 1 ? 0 : 1;
    }
    public bool IsFight
    {
        get
        {
            return fight;
        }
    }
    public string BatteryUrl
    {
        get
        {
            return icon.url;
        }
    }
    public BatteryData Battery
    {
        get
        {
            return myBatteryData;
        }
    }
}
/// <summary>
/// Represents one battle slot. A null battery turns it into an empty, non-draggable placeholder.
/// </summary>
public class SelectFinishBatteryItem : GButton
{
    private GTextField num1;
    private GTextField num2;
    private GLoader icon;
    int index;
    BatteryData myBatteryData;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        num1 = GetChild("num1").asTextField;
        num2 = GetChild("num2").asTextField;
        icon = GetChild("icon").asLoader;
    }
    public void SetData(int index, BatteryData batteryData)
    {
        this.index = index;
        myBatteryData = batteryData;
        if (batteryData != null)
        {
            this.draggable = true;
            SetIcon(string.Format("ui://HLTrainPackage/{0}", LoadTables.GetInstance().GetValue<CannonResTable>(batteryData.id).cannonFightMod));
        }
        else
        {
            this.draggable = false;
            SetNull();
        }
    }
    /// <summary>
    /// Showing an icon hides the empty-slot marker and number.
    /// </summary>
    public void SetIcon(string url)
    {
        num1.visible = false;
        num2.text = string.Empty; ;
        icon.url = url;
    }
    public void SetNull()
    {
        myBatteryData = null;
        icon.url = string.Empty;
        // An empty first slot shows num1. Every other empty slot shows its 1-based number; for
        // example, index 2 shows 3.
        num1.visible = index == 0 ? true : false;
        num2.text = index == 0 ? string.Empty : (index + 1).ToString();
    }
    public int Index
    {
        get
        {
            return index;
        }
    }
    public BatteryData Battery
    {
        get
        {
            return myBatteryData;
        }
    }
    public string BatteryUrl
    {
        get
        {
            return icon.url;
        }
    }
}
