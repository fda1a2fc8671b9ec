public class EquipmentGemData
{
}
