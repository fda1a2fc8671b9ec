// Stand-in for the vendors' sign-in and billing services that the channels' SDK bridges
// (stubs/Sdk/ChannelSDKs.cs) reach through Android. No vendor is reached from here: sign-in gives
// back the account the user entered on this device (the login form keeps it as PlayerPrefs
// "account") with a fresh session token; payment always answers unpaid, unless a test's own call
// to SetPaid says otherwise. The answers go where the SDKs send them: sign-in to the channel's
// CallBackSdkLogin, payment to PayCallBack on the main camera ("0" paid, "-1" error).
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class SdkService
{
    static bool paid;

    /// <summary>For tests only: makes the payments answer paid (true) or unpaid (false).</summary>
    public static void SetPaid(bool value) { paid = value; }

    /// <summary>The account the user entered.</summary>
    public static string Account { get { return PlayerPrefs.GetString("account"); } }

    /// <summary>A new session token for a sign-in.</summary>
    public static string NewToken() { return Guid.NewGuid().ToString("N"); }

    /// <summary>
    /// Signs the user in: the vendor's answer (its own field names) goes to the channel's
    /// CallBackSdkLogin.
    /// </summary>
    public static void SignIn(Component bridge, JObject answer)
    {
        Debug.Log(bridge.GetType().Name + " sign-in: " + answer.ToString(Newtonsoft.Json.Formatting.None));
        ChannelAbstractFactory.channel.CallBackSdkLogin(answer.ToString());
    }

    /// <summary>Takes a payment; the answer goes to PayCallBack on the bridge's object.</summary>
    public static void Pay(Component bridge, string order)
    {
        string result = paid ? "0" : "-1";
        Debug.Log(bridge.GetType().Name + " pay " + order + ": " + (paid ? "paid" : "unpaid"));
        bridge.SendMessage("PayCallBack", result);
    }

    /// <summary>A call that only informs the vendor (role report, logout, ...).</summary>
    public static void Log(Component bridge, string what)
    {
        Debug.Log(bridge.GetType().Name + " " + what + " (no vendor service)");
    }
}
