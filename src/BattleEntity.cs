public class BattleEntity
{
}
