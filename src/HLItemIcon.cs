/*
 * Displays one cannon entry as a FairyGUI button: ConstructFromXML caches the child references,
 * then SetItem or SetHLTrainItem fill them from a BatteryData record and its CannonResTable row,
 * setting the lock state, level frame, icon and the lockflag-2 highlight. Clicks report the index
 * passed to the most recent fill call.
 */
using FairyGUI;
using UnityEngine;

public class HLItemIcon : GButton
{
    GObject using_;
    GLoader bg;
    GLoader HLIcon;
    Controller lock_;
    GGraph effect;
    GGraph effect2;
    GObject can;
    bool isLock = false;
    bool havetail = false;
    int IconID;
    CannonResTable cannon;
   

    System.Action<int> _onClick;
    /// <summary>
    /// Runs when the component is built from its package, so the fill methods can rely on these
    /// fields; the "using" marker starts hidden.
    /// </summary>
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        using_ = GetChild("using");
        bg = GetChild("bg").asLoader;
        HLIcon = GetChild("HLIcon").asLoader;
        lock_ = GetController("lock");
        effect = GetChild("effect").asGraph;
        effect2 = GetChild("effect2").asGraph;
        can = GetChild("can");

        using_.visible = false;
    }

    public void SetItem(int index, BatteryData data, System.Action<int> onClick)
    {
        cannon = LoadTables.GetInstance().GetValue<CannonResTable>(data.id);
        // Any lockflag other than 1 selects page 1 of the lock controller.
        setLock(data.lockflag != 1);
        // The frame number is the level divided by ten, rounded up, with level 0 mapped to 1:
        // level 10 gives pao_box1, 11 gives pao_box2 and 25 gives pao_box3.
        bg.url = data.level == 0 ? "ui://HLTrainPackage/pao_box1" : string.Format("ui://HLTrainPackage/pao_box{0}", data.level % 10 == 0 ? data.level / 10 : data.level / 10 + 1);


        HLIcon.url = string.Format("ui://HuluUi/{0}",cannon.cannonFightMod);
        IconID = index;

        // The handler is attached only once; later calls keep the first callback, but the lambda
        // reads IconID, so it reports the updated index.
        if (_onClick == null)
        {
            _onClick = onClick;
            this.onClick.Add(() => _onClick(IconID));
        }
        can.visible = (data.lockflag == 2); 
        effect.visible = (data.lockflag == 2);
    }

    public void refreshEffect()
    {
        // The ring effect is scaled up while the button is selected (0.95 against 0.7).
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_quan", effect, new Vector3(8.88f, 0f, 1000f), f.PREFAB_SCALE_IN_GGRAPH * (selected ? 0.95f : 0.7f), Vector3.zero, false, true);
    }

    public void SetHLTrainItem(int index, BatteryData data, System.Action<int> onClick)
    {
        cannon = LoadTables.GetInstance().GetValue<CannonResTable>(data.id);
        setLock(data.lockflag != 1);
        bg.url = data.level == 0 ? "ui://HLTrainPackage/pao_b1" : string.Format("ui://HLTrainPackage/pao_b{0}", data.level % 10 == 0 ? data.level / 10 : data.level / 10 + 1);
        // Layouts with a bg2 child get the same frame there and use the training model for the
        // icon.
        if (this.GetChild("bg2") != null)
        {
            this.GetChild("bg2").asLoader.url = data.level == 0 ? "ui://HLTrainPackage/pao_b1" : string.Format("ui://HLTrainPackage/pao_b{0}", data.level % 10 == 0 ? data.level / 10 : data.level / 10 + 1);
            HLIcon.url = string.Format("ui://HLTrainPackage/{0}", cannon.trainCannonMod);
        }
        else
        {
            HLIcon.url = string.Format("ui://HLTrainPackage/{0}", cannon.cannonFightMod);
        }
         
         

        IconID = index;

        if (_onClick == null)
        {
            _onClick = onClick;
            this.onClick.Add(() => _onClick(IconID));
        }
        can.visible = (data.lockflag == 2);
        effect.visible = (data.lockflag == 2);

        refreshEffect();
    }

    public void setLock(bool _isLock)
    {
        isLock = _isLock;
        lock_.selectedIndex = _isLock ? 1 : 0;
    }

    public void Click()
    {
        UIUtility.Instance.ClickButton(this);
    }
     
    public void playUnlockEffect()
    {
        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_open", this.effect2, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0, 0, 0), true, false);
    }
}
