// Stand-in for the share and customer-service bridge on the main camera (ShareSDK to WeChat, the
// vendor's customer-service chat). No social network or chat service is reached from here: a share
// is logged and never completes, so no share reward follows.
using cn.sharesdk.unity3d;
using UnityEngine;

public class CallSkd : MonoBehaviour
{
    /// <summary>Opens the customer-service chat for the player.</summary>
    public static void startCustomer(string nickname, string account)
    {
        Debug.Log("CallSkd startCustomer " + nickname + " " + account + " (no customer service)");
    }

    /// <summary>Shares the screenshot to the platform.</summary>
    public void Share(PlatformType type)
    {
        Debug.Log("CallSkd Share " + type + " (no share service)");
    }
}
