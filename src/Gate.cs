public class Gate
{
}
