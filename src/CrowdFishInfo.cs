public class CrowdFishInfo
{
}
