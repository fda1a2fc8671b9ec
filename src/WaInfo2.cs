public class WaInfo2
{
}
