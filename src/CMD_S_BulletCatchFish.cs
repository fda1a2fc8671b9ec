public class CMD_S_BulletCatchFish
{
}
