public class killData
{
}
