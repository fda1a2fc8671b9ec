/// <summary>
/// Numbers three point types starting at 1: head, body and Hulu.
/// </summary>
public enum PointType
{
    Head = 1,
    Body = 2,
    Hulu = 3
}
