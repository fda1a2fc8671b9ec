/// <summary>
/// Declares New and Respawn hooks for objects that are pooled and reused.
/// </summary>
public interface IPoolableObject
{
    void New();
    void Respawn();
}
