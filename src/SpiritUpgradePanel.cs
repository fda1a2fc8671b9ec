/*
 * Popup for upgrading a spirit. SetData receives the spirit id, its material list and the record
 * ID, and InitData shows the current and next level cards plus the material list. confirm either
 * opens a source panel for the first short material or posts the upgrade. A success reply reloads
 * SpiritPanel and HLTrain fight data, then a timer plays the success effect and closes the popup.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UnityEngine.Events;

public class SpiritUpgradePanel : BaseUIForm
{
    private SpiritUpgradeItem present;

    private SpiritUpgradeItem next;

    private GButton confirmBtn;

    private GList list;

    public GComponent sucess;

    private int spiritId;

    private List<MaterialData> material;

    private int ID;

    private static SpiritUpgradePanel _instance;

    public static SpiritUpgradePanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpiritUpgradePanel();
                _instance.FormMode = UIFormMode.Popup;
            }

            return _instance;
        }
    }

    /// <summary>
    /// The order matches SpiritItem.upgrade: SpiritID, MaterialList, ID. material is the same List
    /// object the row passed in, so count changes made here also show in that SpiritData.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        if (arvgs.Length > 0)
        {
            spiritId = (int)arvgs[0];
        }

        if (arvgs.Length > 1)
        {
            material = (List<MaterialData>)arvgs[1];
        }

        if (arvgs.Length > 2)
        {
            ID = (int)arvgs[2];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.contentPane = UIPackage.CreateObject("MagicPackage", "Tips＿yhshow").asCom;

        UIUtility.Instance.SetUISize(this.contentPane);

        GComponent Content = this.contentPane.GetChild("Content").asCom;

        present = (SpiritUpgradeItem)Content.GetChild("present");
        next = (SpiritUpgradeItem)Content.GetChild("next");
        confirmBtn = Content.GetChild("bt_lock").asButton;
        list = Content.GetChild("consume").asList;
        sucess = Content.GetChild("Shengji").asCom;

        contentPane.GetChild("close").onClick.Set(close);

        list.itemRenderer = ItemRender;

        confirmBtn.onClick.Set(confirm);

        Singleton<GameEventManager>.Instance.Register<CMD_GP_UserAttrUpdate>(UpdateDate);
    }

    private void UpdateDate(CMD_GP_UserAttrUpdate data)
    {
        // For attribute type 1, the entry with MaterialId 1 takes llValue as its count, and only
        // the first such entry changes. Every event re-renders the list, whatever its type.
        if (data.attrType_Enum == 1)
        {
            for (int i = 0; i < material.Count; i++)
            {
                if (material[i].MaterialId == 1)
                {
                    material[i].MaterialNum = data.llValue;

                    break;
                }
            }
        }

        list.numItems = material.Count;
    }

    protected override void InitData()
    {
        base.InitData();

        sucess.visible = false;
        list.numItems = material.Count;
        present.SetData(spiritId);
        // The next level is read from the table row at spiritId + 1, so spiritId 12 shows rows 12
        // and 13.
        next.SetData(spiritId + 1);
    }

    private void ItemRender(int index, GObject item)
    {
        PropTable tempProp = LoadTables.GetInstance().GetValue<PropTable>(material[index].MaterialId);
        item.asCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", tempProp.Pic);

        // Counts below the target show in red: 3 of 5 renders red, 5 of 5 plain.
        string str = material[index].MaterialNum >= material[index].TargetNum ? "{0}/{1}" : "[color=#ff0000]{0}/{1}[/color]";

        item.asCom.GetChild("num").asTextField.text = string.Format(str, UIUtility.Instance.numToString(material[index].MaterialNum), UIUtility.Instance.numToString(material[index].TargetNum));

        // Set replaces the previous click handler, so a re-rendered item opens tips only for its
        // current material.
        item.asCom.GetChild("icon").onClick.Set(() =>
        {
            TipsBox.Instance.ShowItemTipsPanel(tempProp);
        });
    }

    private void confirm()
    {
        // Stops at the first entry whose owned count is below its target, opens the source panel
        // for that material, and sends no request.
        for (int i = 0; i < material.Count; i++)
        {
            if (material[i].TargetNum > material[i].MaterialNum)
            {
                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(material[i].MaterialId).GetChannel, material[i].MaterialId, 340, LoadTables.GetInstance().GetValue<PropTable>(material[i].MaterialId).PropName);

                return;
            }
        }

        Singleton<HttpHelper>.Instance.CommonRequest<TalismanData>("InterfaceQpApi/Magic/MagicSoulUpgrade.aspx", GetResult, new List<string>() { "userMagicSoulId", "spiritId" }, new List<object>() { ID, spiritId }, null);
    }

    /// <summary>
    /// A refusal shows the server's message. Otherwise the success effect starts after a 0.2 s
    /// delay, and the list and the battery fight data are refreshed straight away.
    /// </summary>
    private void GetResult(HttpConvert http)
    {
        if (http.code != 0)
        {
            TipsBox.Instance.ShowTipsBox(http.msg);
            return;
        }

        // In FairyGUI Timers a repeat of 0 means repeat forever, so ShowSuccess removes itself to
        // run only once.
        FairyGUI.Timers.inst.Add(0.2f, 0, ShowSuccess);

        SpiritPanel.Instance.Refresh();

        HLTrain.Instance.RefreshHLFight();
    }

    private void ShowSuccess(object param)
    {
        FairyGUI.Timers.inst.Remove(ShowSuccess);

        sucess.visible = true;

        // When transition t0 finishes, the effect hides and the popup closes.
        sucess.GetTransition("t0").Play(() =>
        {
            sucess.visible = false;

            close();
        });
    }

    protected override void OnClose()
    {
        base.OnClose();
        UIManager.Instance.RemoveUIForm("SpiritUpgradePanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("SpiritUpgradePanel");
    }

    internal void UpdateMaterial(int materialId, int num)
    {
        // Adds num to every entry with a matching id, not just the first, then re-renders the
        // list.
        for (int i = 0; i < material.Count; i++)
        {
            if (material[i].MaterialId == materialId)
            {
                material[i].MaterialNum += num;
            }
        }

        list.numItems = material.Count;
    }
}
