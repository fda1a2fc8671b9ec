public class DieOfflineInfo
{
}
