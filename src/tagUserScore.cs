public class tagUserScore
{
}
