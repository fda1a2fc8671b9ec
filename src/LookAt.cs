public enum LookAt
{
    /// <summary>
    /// NONE is 0 and is the default value.
    /// </summary>
    NONE,
    BACK,    //背对
    FORWARD, //向前
    UP,
    DOWN
}
