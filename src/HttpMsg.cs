/// <summary>
/// One answer of the HTTP API with its payload left as the server sent it (JSON text or value).
/// </summary>
public class HttpMsg
{
    public int code;
    public string msg;
    public object data;
}
