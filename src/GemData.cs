public class GemData
{
}
