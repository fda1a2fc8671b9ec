public class AmuletInfo
{
}
