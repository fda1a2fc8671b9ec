public class ByteBuffer
{
}
