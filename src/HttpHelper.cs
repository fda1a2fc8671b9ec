using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's HTTP API. Every request goes through Send: the named values are posted as a form
/// to AndroidBuildConfig's URL plus the request's path, and the answer envelope
/// {code, msg, data} comes back as an HttpConvert whose data is read as T (or as an HttpMsg with
/// the data as sent). Plain requests answer before they return; the Async ones answer on the main
/// thread through Loom.
/// </summary>
public class HttpHelper
{
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    public static HttpHelper Instance
    {
        get { return Singleton<HttpHelper>.Instance; }
    }

    private void Send<T>(string url, Action<HttpConvert> callback, Action<HttpMsg> msgCallback, List<string> names, List<object> values, bool async)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        for (int i = 0; names != null && i < names.Count; i++)
        {
            form[names[i]] = Convert.ToString(values[i]);
        }
        string address = AndroidBuildConfig.Current.GetUrl() + url;
        if (!async)
        {
            Answer<T>(Post(address, form), callback, msgCallback);
            return;
        }
        Task.Run(() =>
        {
            JObject answer = Post(address, form);
            Loom.QueueOnMainThread(() => Answer<T>(answer, callback, msgCallback));
        });
    }

    private static JObject Post(string address, Dictionary<string, string> form)
    {
        try
        {
            HttpResponseMessage response = client.PostAsync(address, new FormUrlEncodedContent(form)).GetAwaiter().GetResult();
            return JObject.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }
        catch (Exception e)
        {
            Debug.LogError("HttpHelper " + address + ": " + e.Message);
            return new JObject { { "code", -1 }, { "msg", e.Message } };
        }
    }

    private static void Answer<T>(JObject answer, Action<HttpConvert> callback, Action<HttpMsg> msgCallback)
    {
        int code = answer.Value<int?>("code") ?? -1;
        string msg = answer.Value<string>("msg");
        JToken data = answer["data"];
        if (msgCallback != null)
        {
            msgCallback(new HttpMsg { code = code, msg = msg, data = data == null ? null : (data.Type == JTokenType.String ? data.Value<string>() : data.ToString()) });
        }
        if (callback != null)
        {
            object value = null;
            if (data != null && data.Type != JTokenType.Null)
            {
                value = typeof(T) == typeof(string) && data.Type != JTokenType.String ? data.ToString() : data.ToObject<T>();
            }
            callback(new HttpConvert { code = code, msg = msg, data = value });
        }
    }

    /// <summary>
    /// names[i] is sent with values[i]; userId, when given, is sent as uid (whose data to read).
    /// afterCallback runs after callback.
    /// </summary>
    public void CommonRequest<T>(string url, Action<HttpConvert> callback, List<string> names = null, List<object> values = null, Action<HttpConvert> afterCallback = null, uint userId = 0)
    {
        Common<T>(url, callback, names, values, afterCallback, userId, false);
    }

    public void CommonRequestAsync<T>(string url, Action<HttpConvert> callback, List<string> names = null, List<object> values = null, Action<HttpConvert> afterCallback = null, uint userId = 0)
    {
        Common<T>(url, callback, names, values, afterCallback, userId, true);
    }

    private void Common<T>(string url, Action<HttpConvert> callback, List<string> names, List<object> values, Action<HttpConvert> afterCallback, uint userId, bool async)
    {
        names = new List<string>(names ?? new List<string>());
        values = new List<object>(values ?? new List<object>());
        if (userId != 0)
        {
            names.Add("uid");
            values.Add(userId);
        }
        Send<T>(url, r =>
        {
            if (callback != null)
            {
                callback(r);
            }
            if (afterCallback != null)
            {
                afterCallback(r);
            }
        }, null, names, values, async);
    }
}
