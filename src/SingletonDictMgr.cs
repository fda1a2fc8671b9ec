using System.Collections.Generic;

/// <summary>
/// Shared values of one kind kept under an int key; GetItem gives null for a key never set.
/// </summary>
public class SingletonDictMgr<T> where T : class
{
    private readonly Dictionary<int, T> items = new Dictionary<int, T>();

    public T GetItem(int key)
    {
        T item;
        items.TryGetValue(key, out item);
        return item;
    }

    public void Modify(int key, T item)
    {
        items[key] = item;
    }
}
