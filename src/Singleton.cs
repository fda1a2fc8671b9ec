/// <summary>
/// Lazily made shared instance of T, for classes that have no Instance of their own.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Keeps value as the shared instance, such as a message other screens read later.
    /// </summary>
    public static void SetValue(T value)
    {
        _instance = value;
    }
}
