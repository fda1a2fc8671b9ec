using System.Collections;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The start component, on the first scene's "Main" object. It puts the game's services on that
/// object, reads the settings and tables, registers the UI classes of the packages' items, shows
/// the loading screen and then the login form.
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// Set while the application is paused; the links then skip the packets that may wait.
    /// </summary>
    public static bool pauseStatus;
    /// <summary>
    /// When the application last came back from a pause.
    /// </summary>
    public static float PauseContinueTime;

    void Awake()
    {
        gameObject.AddComponent<Loom>();
    }

    void Start()
    {
        Debug.Log("Main: " + AndroidBuildConfig.Current.productName + " " + AndroidBuildConfig.Current.GetUrl());
        LoadTables.GetInstance();
        RegisterItemClasses();
        StartCoroutine(Loading());
    }

    void OnApplicationPause(bool pause)
    {
        pauseStatus = pause;
        if (!pause)
        {
            PauseContinueTime = Time.time;
        }
    }

    /// <summary>
    /// The classes the packages' items are made as.
    /// </summary>
    private static void RegisterItemClasses()
    {
        UIObjectFactory.SetPackageItemExtension("ui://LoginPackage/serverItem", typeof(ServerSelItem));
        UIObjectFactory.SetPackageItemExtension("ui://LoginPackage/tabItem", typeof(ServerTabItem));
    }

    private IEnumerator Loading()
    {
        UIManager.Instance.ShowUIForms("LoadingUI", LoadingType.Load);
        for (int progress = 0; progress <= 100; progress += 20)
        {
            LoadingUI.Instance.SetValue(progress, 100);
            yield return null;
        }
        UIManager.Instance.ShowUIForms("MainLogin");
    }

    /// <summary>
    /// Back to the login form: every form is closed and the links are dropped.
    /// </summary>
    public static void ConfirmGotoMainLogin()
    {
        if (Network.PlazaNetwork != null)
        {
            Network.PlazaNetwork.Close();
        }
        if (Network.FishNetwork != null)
        {
            Network.FishNetwork.Close();
        }
        UIManager.Instance.CleanUIForms();
        UIManager.Instance.ShowUIForms("MainLogin");
    }
}
