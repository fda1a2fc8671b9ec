/*
 * Confirmation popup for an upgrade that lists each required material with held and needed counts.
 * SetData takes the upgrade type, the material list and an int parameter array, and OnShown passes
 * the first two to RefreshConsume. On confirm, onUpgrade either sends the player to a way of
 * getting the first short material or posts the upgrade request. upgradedata then closes the popup
 * and refreshes the screen matching type. RefreshNum adds received gifts to the held counts while
 * the popup is open.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class TalismanUpgradeTips : BaseUIForm
{
    GList list;
    GTextField tips;

    int type;
    int[] param;

    List<MaterialData> material;

    private static TalismanUpgradeTips _instance = null;
    public static TalismanUpgradeTips Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TalismanUpgradeTips();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("MagicPackage", "Tips＿shengji").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        GComponent com = contentPane.GetChild("Content1").asCom;

        list = com.GetChild("consume_list").asList;
        tips = com.GetChild("tips").asTextField;

        com.GetChild("bgbox").asCom.GetChild("closeButton").onClick.Set(close);
        com.GetChild("cancel").onClick.Set(close);
        com.GetChild("confirm").onClick.Set(onUpgrade);

        // renderItem runs for each index whenever list.numItems is set.
        list.itemRenderer = renderItem;
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        if (arvgs.Length > 0)
        {
            // Arguments are positional: [0] the type as int, [1] a List<MaterialData>, [2] an
            // int[]. Any missing argument keeps its value from the previous show.
            type = (int)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            material = (List<MaterialData>)arvgs[1];
        }
        if (arvgs.Length > 2)
        {
            param = (int[])arvgs[2];
        }
    }

    protected override void OnShown()
    {
        base.OnShown();

        RefreshConsume(type, material);
    }

    public void RefreshNum(Gift msg)
    {
        // Every entry whose MaterialId matches GiftID gets GiftNOD added, and then all rows are
        // redrawn.
        for (int i = 0; i < material.Count; i++)
        {
            if (material[i].MaterialId == msg.GiftID)
            {
                material[i].MaterialNum += msg.GiftNOD;
            }
        }
        list.numItems = material.Count;
    }


    /// <summary>
    /// 刷新材料
    /// </summary>
    public void RefreshConsume(int type, List<MaterialData> material)
    {
        this.type = type;
        this.material = material;
        list.numItems = material.Count;
        // The tip text row is 421 plus type, so type 1 reads row 422.
        tips.text = LoadTables.GetInstance().GetValue<Game_StringTable>(421 + this.type).msg;
    }

    void renderItem(int index, GObject obj)
    {
        PropTable prop;
        // Material ID 1 always shows the player's current lGameGold, which overwrites the stored
        // count before the comparison below.
        if (material[index].MaterialId == 1)
        {
            material[index].MaterialNum = MainUI.LoginMsg.lGameGold;
        }
        prop = LoadTables.GetInstance().GetValue<PropTable>(material[index].MaterialId);

        obj.asCom.GetChild("consume_icon").asLoader.url = string.Format("ui://HuluUi/{0}", prop.Pic);
        // A short row renders in red markup, so 3 held of 5 needed shows a red "3/5". A row with
        // enough stays plain.
        string color = material[index].MaterialNum >= material[index].TargetNum ? "{0}/{1}" : "[color=#ff0000]{0}/{1}[/color]";
        obj.asCom.GetChild("consume_num").asTextField.text = string.Format(color, UIUtility.Instance.numToString(material[index].MaterialNum), UIUtility.Instance.numToString(material[index].TargetNum));
        // Set replaces the previous handler, so a recycled row opens the tip only for its current
        // prop.
        obj.asCom.GetChild("consume_icon").onClick.Set(() =>
        {
            TipsBox.Instance.ShowItemTipsPanel(prop);
        });
    }

    void onUpgrade()
    {
        //1：法术（HengLuTrain）；2：神魂(Spirit)
        for (int i = 0; i < material.Count; i++)
        {
            // Only the first short material is handled: the popup closes, that material's get-way
            // panel opens with its channel and name, and no request is sent.
            if (material[i].TargetNum > material[i].MaterialNum)
            {
                close();

                UIUtility.Instance.OpenGetWayPanel(LoadTables.GetInstance().GetValue<PropTable>(material[i].MaterialId).GetChannel,
                    material[i].MaterialId,
                    340,
                    LoadTables.GetInstance().GetValue<PropTable>(material[i].MaterialId).PropName);
                return;
            }
        }
        if (type == 1)
        {
            // Type 1 sends param[0] and the id of HLTrain's current battery. Any other type sends
            // param[0] and param[1], so param needs two entries in that case.
            Singleton<HttpHelper>.Instance.CommonRequest<TalismanData>
                ("InterfaceQpApi/Magic/MagicUpgrade.aspx",
                upgradedata,
                new List<string>() { "magicId", "userBatteryId" },
                new List<object>() { param[0], HLTrain.Instance.curBatteryData.id });
        }
        else
        {
            Singleton<HttpHelper>.Instance.CommonRequest<TalismanData>
                ("InterfaceQpApi/Magic/MagicSoulUpgrade.aspx",
                    upgradedata,
                    new List<string>() { "userMagicSoulId", "spiritId" },
                    new List<object>() { param[0], param[1] });
        }
    }

    /// <summary>
    /// Closes first. A refusal shows the server's message; otherwise whichever screen started the
    /// upgrade is refreshed, and the fight value with it.
    /// </summary>
    void upgradedata(HttpConvert msg)
    {
         close();
         if (msg.code != 0)
         {
            TipsBox.Instance.ShowTipsBox(msg.msg);
            return;
         }
         if (type == 1)
         {
            HLTrain.Instance.talismanContent.playUpgrade();
            HLTrain.Instance.setTalisman();
         }
         else
         {
             SpiritPanel.Instance.Refresh();
         }
         HLTrain.Instance.RefreshHLFight();
    }

    protected override void OnHided()
    {
        base.OnHided();
        // Hiding removes the form from UIManager by name, while close only asks UIManager to close
        // or return it.
        UIManager.Instance.RemoveUIForm("TalismanUpgradeTips");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("TalismanUpgradeTips");
    }
}
