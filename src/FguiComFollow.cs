public class FguiComFollow
{
}
