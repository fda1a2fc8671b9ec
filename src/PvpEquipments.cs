public class PvpEquipments
{
}
