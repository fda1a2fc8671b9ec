using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the screens by name. Each name leads to its form's shared Instance through one
/// registry. Opening a Normal (page) form hides the pages shown before it and keeps them in its
/// LastForm, so closing it returns to them; Popup forms show over the page.
/// </summary>
public class UIManager
{
    private static UIManager instance;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every name a screen is opened by, to its form.
    /// </summary>
    private readonly Dictionary<string, Func<BaseUIForm>> registry = new Dictionary<string, Func<BaseUIForm>>
    {
        { "LoadingUI", () => LoadingUI.Instance },
        { "LoadingNobarUI", () => LoadingNobarUI.Instance },
        { "LoadingWaitUI", () => LoadingWaitUI.Instance },
        { "GameTipsUI", () => GameTipsUI.Instance },
        { "FightTips", () => FightTips.Instance },
        { "TipsBox", () => TipsBox.Instance },
        { "MainLogin", () => MainLogin.Instance },
    };

    /// <summary>
    /// The forms opened and not yet removed, by the name they were opened by.
    /// </summary>
    private readonly Dictionary<string, BaseUIForm> opened = new Dictionary<string, BaseUIForm>();

    public void ShowUIForms(string name, params object[] args)
    {
        Func<BaseUIForm> form;
        if (!registry.TryGetValue(name, out form))
        {
            Debug.Log("UIManager: no form named " + name);
            return;
        }
        BaseUIForm baseUIForm = form();
        if (baseUIForm.FormMode == UIFormMode.Normal)
        {
            foreach (KeyValuePair<string, BaseUIForm> page in new List<KeyValuePair<string, BaseUIForm>>(opened))
            {
                if (page.Value != baseUIForm && page.Value.FormMode == UIFormMode.Normal && page.Value.isShowing)
                {
                    baseUIForm.LastForm[page.Key] = page.Value;
                    page.Value.Hide();
                }
            }
        }
        opened[name] = baseUIForm;
        Debug.Log("UIManager: show " + name);
        baseUIForm.SetData(args);
        baseUIForm.Display();
    }

    /// <summary>
    /// Shows a one-shot tip, such as a floating number.
    /// </summary>
    public void ShowUIForms(BaseTips tips, params object[] args)
    {
        tips.SetData(args);
        tips.Display();
    }

    /// <summary>
    /// Closes the form; a page goes back to the pages it hid.
    /// </summary>
    public void CloseOrReturnUIForms(string name)
    {
        BaseUIForm baseUIForm;
        if (!opened.TryGetValue(name, out baseUIForm))
        {
            return;
        }
        Debug.Log("UIManager: close " + name);
        baseUIForm.Hiding();
        if (baseUIForm.FormMode == UIFormMode.Normal)
        {
            foreach (KeyValuePair<string, BaseUIForm> last in new List<KeyValuePair<string, BaseUIForm>>(baseUIForm.LastForm))
            {
                opened[last.Key] = last.Value;
                last.Value.Redisplay();
            }
            baseUIForm.LastForm.Clear();
        }
    }

    /// <summary>
    /// Forgets the form, so the manager no longer counts it as opened.
    /// </summary>
    public void RemoveUIForm(string name)
    {
        opened.Remove(name);
    }

    public bool IsShowUIForm(string name)
    {
        BaseUIForm baseUIForm;
        return opened.TryGetValue(name, out baseUIForm) && baseUIForm.isShowing;
    }

    /// <summary>
    /// Hides every opened form and forgets them all.
    /// </summary>
    public void CleanUIForms()
    {
        foreach (BaseUIForm baseUIForm in new List<BaseUIForm>(opened.Values))
        {
            baseUIForm.LastForm.Clear();
            baseUIForm.Hide();
        }
        opened.Clear();
    }

    /// <summary>
    /// The opened form of this name, or null when it is not open.
    /// </summary>
    public BaseUIForm GetBaseUIForm(string name)
    {
        BaseUIForm baseUIForm;
        opened.TryGetValue(name, out baseUIForm);
        return baseUIForm;
    }
}
