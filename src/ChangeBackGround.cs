public class ChangeBackGround
{
}
