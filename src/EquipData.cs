public class EquipData
{
}
