public class HoleData
{
}
