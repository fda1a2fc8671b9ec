using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data holder with public fields and no checks. FortId, Type and Status hold bare integer
/// codes, so a value outside the listed ones is stored as is. EquipmentNoteList stays null until
/// something assigns it, so check it before reading the gems. CombatPower is a long, while the
/// other numbers are int.
/// </summary>
public class EquipmentInfo
{
    /// <summary>
    /// 用戶唯一編號
    /// </summary>
    public int UserEid;

    /// <summary>
    /// 裝備序號ID
    /// </summary>
    public int EquipmentId;

    /// <summary>
    /// 設備欄位
    /// 1 : 頭盔
    /// 2 : 盔甲
    /// 3 : 武器
    /// 4 : 鞋子
    /// 5 : 投擲道具
    /// </summary>
    public int FortId;

    /// <summary>
    /// 裝備編號
    /// </summary>
    public int PropId;

    /// <summary>
    /// 裝備名稱
    /// </summary>
    public string EquipmentName;

    /// <summary>
    /// 裝備星數
    /// </summary>
    public int EquipmentGrade;

    /// <summary>
    /// 裝備等級
    /// </summary>
    public int Levels;

    /// <summary>
    /// 戰鬥力
    /// </summary>
    public long CombatPower;

    /// <summary>
    /// 裝備的類型
    /// 1 : 武器
    /// 2 : 服裝
    /// </summary>
    public int Type;

    /// <summary>
    /// 裝備穿戴等級
    /// </summary>
    public int LevelsWear;

    /// <summary>
    /// 裝備獨佔
    /// </summary>
    public int Exclusive;

    /// <summary>
    /// 裝備分類
    /// </summary>
    public int RecipeSorting;

    /// <summary>
    /// 主要屬性
    /// </summary>
    public string MainAttributeName;

    /// <summary>
    /// 次要屬性
    /// </summary>
    public string ViceAttributeName;

    /// <summary>
    /// 次要屬性數值
    /// </summary>
    public string ViceAttributeNumber;

    /// <summary>
    /// 物品目前狀態
    /// 0 : 未裝備
    /// 1 : 裝備
    /// 2 : 被選擇
    /// </summary>
    public int Status;

    /// <summary>
    /// 紅色開孔
    /// </summary>
    public string Soket1;

    /// <summary>
    /// 藍色開孔
    /// </summary>
    public string Soket2;

    /// <summary>
    /// 綠色開孔
    /// </summary>
    public string Soket3;

    /// <summary>
    /// 鑲嵌的寶石ID
    /// </summary>
    public List<EquipmentGemData> EquipmentNoteList;
}
