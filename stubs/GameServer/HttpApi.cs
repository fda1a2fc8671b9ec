// Stand-in for the game's HTTP API: the answer to each .aspx path is the JSON file of that path
// under data/ (InterfaceQpApi/Friend/X.aspx answers data/InterfaceQpApi/Friend/X.json, or
// X.<value>.json when one of the form's values, in the form's order, has a file of its own: a uid,
// an equipment id, a channel); a form without uid is read as the account's logged on to the
// lobby, as the server knows its session, so that account's X.<uid>.json answers it. A path with
// no file answers the envelope's failure. A cannon unlocked through battery/unlockbattery stays
// unlocked: later battery/batterylist answers for that uid give it lockflag 1. Each request is
// logged with its form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public static class HttpApi
{
    /// <summary>The user id last logged on to the lobby (LobbyLink).</summary>
    public static long Account;

    /// <summary>"uid bid" of each cannon unlocked.</summary>
    static readonly HashSet<string> unlocked = new HashSet<string>();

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
        List<string> keys = new List<string>();
        foreach (string name in values.AllKeys)
        {
            if (name != null) keys.Add(values[name]);
        }
        if (values["uid"] == null && Account != 0) keys.Add(Account.ToString());
        foreach (string key in keys)
        {
            string valueFile = Path.ChangeExtension(file, "." + key + ".json");
            if (File.Exists(valueFile))
            {
                file = valueFile;
                break;
            }
        }
        string answer = File.Exists(file) ? File.ReadAllText(file) : "{\"code\":-1,\"msg\":\"no answer for " + path + "\"}";
        if (path.EndsWith("battery/unlockbattery.aspx") && File.Exists(file))
        {
            lock (unlocked) unlocked.Add(values["uid"] + " " + values["bid"]);
        }
        if (path.EndsWith("battery/batterylist.aspx") && File.Exists(file))
        {
            answer = Unlocked(answer, values["uid"]);
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static string Unlocked(string answer, string uid)
    {
        JsonNode root = JsonNode.Parse(answer);
        foreach (JsonNode cannon in root["data"].AsArray())
        {
            lock (unlocked)
            {
                if ((int)cannon["lockflag"] == 2 && unlocked.Contains(uid + " " + cannon["id"])) cannon["lockflag"] = 1;
            }
        }
        return root.ToJsonString();
    }
}
