using System.Collections.Generic;

/// <summary>
/// The live props of one kind, found by their ID. SingletonListMgr&lt;T&gt;.Instance and
/// Singleton&lt;SingletonListMgr&lt;T&gt;&gt;.Instance are the same list.
/// </summary>
public class SingletonListMgr<T> where T : BaseProp
{
    private readonly List<T> items = new List<T>();

    public static SingletonListMgr<T> Instance
    {
        get { return Singleton<SingletonListMgr<T>>.Instance; }
    }

    public void Add(T item)
    {
        items.Add(item);
    }

    public T GetItem(string id)
    {
        return items.Find(i => i.ID == id);
    }

    public bool HasItem(string id)
    {
        return GetItem(id) != null;
    }

    public void Remove(string id)
    {
        items.RemoveAll(i => i.ID == id);
    }

    public List<T> GetList()
    {
        return items;
    }
}
