public class actionData
{
}
