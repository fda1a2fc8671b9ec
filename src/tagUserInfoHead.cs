public class tagUserInfoHead
{
}
