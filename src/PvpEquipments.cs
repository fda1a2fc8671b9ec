using System.Collections.Generic;

/// <summary>
/// One piece of equipment a PvP player's cannon wears: ID is its equipment id.
/// </summary>
public class PvpEquipments
{
    public int ID;

    /// <summary>
    /// The list as the model views take it (EquipmentInfo with the same equipment ids).
    /// </summary>
    public static List<EquipmentInfo> Parse(List<PvpEquipments> equipments)
    {
        List<EquipmentInfo> list = new List<EquipmentInfo>();
        for (int i = 0; i < equipments.Count; i++)
        {
            list.Add(new EquipmentInfo { EquipmentId = equipments[i].ID });
        }
        return list;
    }
}
