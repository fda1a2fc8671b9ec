/// <summary>
/// One answer of the HTTP API: code 0 is success, msg the server's text, data the payload read as
/// the type the request asked for.
/// </summary>
public class HttpConvert
{
    public int code;
    public string msg;
    public object data;
}
