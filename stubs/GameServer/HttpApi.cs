// Stand-in for the game's HTTP API: the answer to each .aspx path is the JSON file of that path
// under data/ (InterfaceQpApi/Friend/X.aspx answers data/InterfaceQpApi/Friend/X.json, or
// X.<value>.json when one of the form's values, in the form's order, has a file of its own: a uid,
// an equipment id, a channel); a path with no file answers the envelope's failure. Each request
// is logged with its form.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class HttpApi
{
    public static void Start(string prefix, string dataFolder)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Answer(context, dataFolder);
            }
        });
    }

    static void Answer(HttpListenerContext context, string dataFolder)
    {
        string path = context.Request.Url.AbsolutePath.TrimStart('/');
        string form = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        Console.WriteLine("HTTP " + path + " " + WebUtility.UrlDecode(form));
        string file = Path.Combine(dataFolder, Path.ChangeExtension(path, ".json"));
        System.Collections.Specialized.NameValueCollection values = System.Web.HttpUtility.ParseQueryString(form);
        foreach (string name in values.AllKeys)
        {
            string valueFile = Path.ChangeExtension(file, "." + values[name] + ".json");
            if (name != null && File.Exists(valueFile))
            {
                file = valueFile;
                break;
            }
        }
        string answer = File.Exists(file) ? File.ReadAllText(file) : "{\"code\":-1,\"msg\":\"no answer for " + path + "\"}";
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
