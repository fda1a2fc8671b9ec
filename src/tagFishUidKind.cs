public class tagFishUidKind
{
}
