public class PropBase
{
}
