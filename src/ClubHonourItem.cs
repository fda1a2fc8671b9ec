/*
 * Fills one honour-board slot. SetData writes the guild and player names, points the icon loader
 * at the HuluUi package entry named by logo, and loads the head-icon model wearing the given
 * equipment at a fixed position and rotation.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 公会争霸荣誉榜前三名之一：姬娃模型（带装备）、公会名、玩家名和公会图标。
/// </summary>
public class ClubHonourItem : GComponent
{
    private ModelView model;
    private GTextField clubName;
    private GTextField playerName;
    private GLoader clubIcon;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        // This is a direct cast, so the child named model must be a ModelView or construction
        // throws InvalidCastException.
        model = (ModelView)GetChild("model");
        clubName = GetChild("club_name").asTextField;
        playerName = GetChild("name").asTextField;
        clubIcon = GetChild("club_icon").asLoader;
    }

    public void SetData(int headIcon, string tradeUnionName, string nickName, string logo, List<EquipmentInfo> equList)
    {
        clubName.text = tradeUnionName;
        playerName.text = nickName;
        clubIcon.url = string.Format("ui://HuluUi/{0}", logo);
        model.LoadModel(headIcon, null, equList, new Vector3(0, -2, 10), new Vector3(10, 180, 1));
    }
}
