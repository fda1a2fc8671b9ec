public class BulletInfo
{
}
