
/*
 * Contracts for items that read themselves from, or write themselves to, a ByteBuffer.
 */
namespace h5server.Command.Helper
{
    public interface IGroupItemFromByteBuffer
    {
        void ReadBuffer(ByteBuffer buf);
    }

    public interface IGroupItemToByteBuffer
    {
        void WriteBuffer(ByteBuffer buf);
    }
}
