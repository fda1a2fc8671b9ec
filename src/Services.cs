/// <summary>
/// One lobby server of the login form's list (Resources/Services.json): its name, address and
/// state (0 normal, 1 recommended, 2 full).
/// </summary>
public class Services
{
    public string Name;
    public string IP;
    public int Port;
    public int Status;

    /// <summary>
    /// The status icon of the login package, or empty for a normal server.
    /// </summary>
    public string GetStatusUrl()
    {
        switch (Status)
        {
            case 1:
                return "tuijian";
            case 2:
                return "baoman";
            default:
                return string.Empty;
        }
    }
}
