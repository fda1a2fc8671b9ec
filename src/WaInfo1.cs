public class WaInfo1
{
}
