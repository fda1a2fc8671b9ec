/// <summary>
/// Declares the task type enum and a name/key pair for table configuration.
/// </summary>
public enum TaskType
{
    Task_Fish = 1,
    Task_PROP,
    Task_Type_Invalid,
}

public struct TableConfig
{
    public string name;
    public string key;
}
