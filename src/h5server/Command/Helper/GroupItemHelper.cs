using System.Collections.Generic;

namespace h5server.Command.Helper
{
    /// <summary>
    /// Reads a list of records laid out back to back up to the end of the buffer.
    /// </summary>
    public static class GroupItemHelper
    {
        /// <summary>
        /// Items read one after another while bytes are left, at most maxCount of them.
        /// </summary>
        public static List<T> Load<T>(ByteBuffer buffer, int maxCount) where T : IGroupItemFromByteBuffer, new()
        {
            List<T> items = new List<T>();
            while (items.Count < maxCount && buffer.rpos < buffer.data.Length)
            {
                T item = new T();
                item.ReadBuffer(buffer);
                items.Add(item);
            }
            return items;
        }
    }
}
