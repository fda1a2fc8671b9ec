/*
 * Renders one row of the spirit list. SetData fills the art, name, quality frame, level and skill
 * text from SpiritListTable and SkillDesTable, then picks a lock state from data.Status. The
 * buttons act on the stored SpiritData: unlock opens the unlock tips, and upgrade opens
 * SpiritUpgradePanel with the material list. Use posts an attach request whose reply makes
 * SpiritPanel reload the whole list.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;
using UnityEngine;

public class SpiritItem : GComponent
{
    private GLoader pic;

    private GLoader icon;

    private GLoader name;

    private GTextField desc;

    private GButton upBtn;

    private GButton inUseBtn;

    private Controller status;

    private GLoader waIcon;

    private GTextField in_use;

    private GLoader box;

    private GTextField lv;

    private GButton unlock;

    private int index;

    private int spiritId;

    private SpiritData data;

    public SpiritItem()
    {
    }

    /// <summary>
    /// Widgets are bound once, when the component is built from its package XML. onClick.Set
    /// replaces handlers, so reusing the row does not stack them.
    /// </summary>
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        pic = GetChild("yh_pic").asLoader;
        icon = GetChild("yh_icon").asLoader;
        name = GetChild("name").asLoader;

        desc = GetChild("info_content").asTextField;

        upBtn = GetChild("bt_updage").asButton;
        inUseBtn = GetChild("bt_use").asButton;

        status = GetController("lock");
        waIcon = GetChild("icon_wa").asLoader;
        in_use = GetChild("used_word").asTextField;

        box = GetChild("yh_box").asLoader;
        lv = GetChild("lv_num").asTextField;

        unlock = GetChild("bt_lock").asButton;

        unlock.onClick.Set(UnLock);

        upBtn.onClick.Set(upgrade);
        inUseBtn.onClick.Set(use);
    }

    /// <summary>
    /// index and spiritId come from SpiritPanel, and data is this row's own record. All three are
    /// kept for the button handlers.
    /// </summary>
    public void SetData(int index, int spiritId, SpiritData data)
    {
        this.index = index;

        this.spiritId = spiritId;

        this.data = data;

        SpiritListTable spirit = LoadTables.GetInstance().GetValue<SpiritListTable>(data.SpiritID);

        pic.url = string.Format("ui://MagicPackage/{0}", spirit.ArtID);

        icon.url = string.Format("ui://MagicPackage/{0}", spirit.IconID);

        name.url = string.Format("ui://MagicPackage/{0}", spirit.YhName);

        box.url = string.Format("ui://MagicPackage/yh_box{0}", spirit.Quality);

        lv.text = data.Level.ToString();

        SkillDesTable skill = LoadTables.GetInstance().GetValue<SkillDesTable>(spirit.SkillID1);

        desc.text = skill.skillDes;

        // Status 0 selects controller page 1. Status 1 selects page 2 when the spirit is attached
        // to a battery and page 0 otherwise. Any other Status leaves the controller and buttons as
        // an earlier SetData left them.
        if (data.Status == 0)
        {
            status.selectedIndex = 1;
        }
        else if (data.Status == 1)
        {
            // Upgrade is grayed when the material list is empty, and upgrade ignores clicks while
            // it is grayed.
            upBtn.grayed = data.MaterialList.Count == 0;
            if (data.UserBatteryId != 0)
            {
                status.selectedIndex = 2;

                CannonResTable res = LoadTables.GetInstance().GetValue<CannonResTable>(data.UserBatteryId);

                waIcon.url = string.Format("ui://HLTrainPackage/{0}", res.cannonFightMod);

                CannonTable cannon = LoadTables.GetInstance().GetValue<CannonTable>(data.UserBatteryId);

                in_use.text = string.Format(LoadTables.GetInstance().GetValue<Game_StringTable>(419).msg,cannon.cannonName);

                // Use is grayed when the spirit already sits on the battery HLTrain currently
                // holds, so use sends nothing in that case.
                inUseBtn.grayed = data.UserBatteryId == HLTrain.Instance.curBatteryData.id;
            }
            else
            {
                status.selectedIndex = 0;

                inUseBtn.grayed = false;
            }
        }
    }

    private void use()
    {
        if (!inUseBtn.grayed)
        {
            // Sends index, spiritId and data.ID as magicOnlyId, currentId and replaceId.
            Singleton<HttpHelper>.Instance.CommonRequest<TalismanData>("InterfaceQpApi/Magic/MagicSoulAttach.aspx", GetResult, new List<string>()
            {"magicOnlyId","currentId","replaceId"},new List<object>(){
            index,spiritId,data.ID}, null);
        }
    }

    private void upgrade()
    {
        if (upBtn.grayed)
            return;

        UIManager.Instance.ShowUIForms("SpiritUpgradePanel", new object[] { data.SpiritID, data.MaterialList, data.ID });
    }

    /// <summary>
    /// Reloads SpiritPanel whatever http.code is.
    /// </summary>
    private void GetResult(HttpConvert http)
    {
        SpiritPanel.Instance.Refresh();
    }

    private void UnLock()
    {
        // Only a locked spirit (Status 0) opens the tips. It passes 3, the material list, and an
        // array holding ID and SpiritID.
        if (data.Status == 0)
        {
            UIManager.Instance.ShowUIForms("TalismanUpgradeTips", new object[] { 3, data.MaterialList, new int[] { data.ID, data.SpiritID } });
        }
    }
}
