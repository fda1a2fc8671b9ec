public class RenderImage
{
}
