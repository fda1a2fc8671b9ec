/*
 * Lets the player choose which of four quality codes, "1" to "4", to break down, and remembers
 * that choice between sessions. On each show the saved comma-separated choice is read from
 * PlayerPrefs into the quality list and the matching checkboxes are ticked. The checkbox handlers
 * then add or remove codes as the player toggles them. Confirming writes the list back as one
 * comma-joined string and passes that same string to the bag or HLTrain form, whichever is
 * showing.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class ResolvePanel : BaseUIForm
{
    /// <summary>
    /// Quality codes currently chosen, in the order they were ticked; this order sets the order of
    /// the saved and sent string.
    /// </summary>
    List<string> quality = new List<string>();

    private GButton checkBtn1;
    private GButton checkBtn2;
    private GButton checkBtn3;
    private GButton checkBtn4;

    static ResolvePanel instance;
    /// <summary>
    /// Created on first access and marked as a popup before any caller can show it.
    /// </summary>
    public static ResolvePanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResolvePanel();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("TipsPackage", "linhu_fenjie_Tips").asCom;
        GComponent g = contentPane.GetChild("Content").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        checkBtn1 = g.GetChild("checkBtn1").asButton;
        checkBtn2 = g.GetChild("checkBtn2").asButton;
        checkBtn3 = g.GetChild("checkBtn3").asButton;
        checkBtn4 = g.GetChild("checkBtn4").asButton;
        g.GetChild("bgbox").asCom.GetChild("closeButton").onClick.Set(close);
        g.GetChild("cancel").onClick.Set(close);
        g.GetChild("confirm").onClick.Set(confirm);
        checkBtn1.onChanged.Set(checkBtn1_FGUI);
        checkBtn2.onChanged.Set(checkBtn2_FGUI);
        checkBtn3.onChanged.Set(checkBtn3_FGUI);
        checkBtn4.onChanged.Set(checkBtn4_FGUI);
    }



    protected override void OnFormShown()
    {
        base.OnFormShown();
        // The list and the checkboxes are reset first, so nothing from an earlier showing carries
        // over before the saved choice is reloaded.
        quality.Clear();
        checkBtn1.selected = false;
        checkBtn2.selected = false;
        checkBtn3.selected = false;
        checkBtn4.selected = false;
        string recive = PlayerPrefs.GetString("RESOLVEQUALITY");
        // If nothing is saved, or an empty selection was confirmed last time, quality 1 alone is
        // preselected.
        if(recive == string.Empty)
        {
            recive = "1";
        }
        string[] recives = recive.Split(',');
        for (int i = 0; i < recives.Length; i++)
        {
            // Every saved entry goes into the list, including ones that match no checkbox; those
            // are written back unchanged on the next confirm.
            quality.Add(recives[i]);
            switch (recives[i])
            {
                case "1":
                    checkBtn1.selected = true;
                    break;
                case "2":
                    checkBtn2.selected = true;
                    break;
                case "3":
                    checkBtn3.selected = true;
                    break;
                case "4":
                    checkBtn4.selected = true;
                    break;
                default:
                    break;
            }
        }
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("ResolvePanel");
    }
    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("ResolvePanel");
    }

    //分解
    void confirm()
    {
        // Joins the codes with commas and no trailing comma, so ticking 3 then 1 gives "3,1", and
        // an empty list gives an empty string.
        string send = string.Empty;
        for (int i = 0; i < quality.Count; i++)
        {
            send += quality[i];
            if (i != quality.Count - 1)
            {
                send += ",";
            }
        }
        PlayerPrefs.SetString("RESOLVEQUALITY", send);
        // Only one form receives the request, and the bag is checked before HLTrain; if neither is
        // shown, the choice is only saved.
        if (UIManager.Instance.IsShowUIForm("Bag"))
        {
            Bag.Instance.bagContent.Resolve(send);
        }
        else if(UIManager.Instance.IsShowUIForm("HLTrain"))
        {
            HLTrain.Instance.Resolve(send);
        }
        close();
    }

    void checkBtn1_FGUI()
    {
        if (checkBtn1.selected)
        {
            quality.Add("1");
        }
        else
        {
            // List.Remove drops only the first matching code, so unticking undoes one earlier add.
            quality.Remove("1");
        }
    }

    void checkBtn2_FGUI()
    {
        if (checkBtn2.selected)
        {
            quality.Add("2");
        }
        else
        {
            quality.Remove("2");
        }
    }

    void checkBtn3_FGUI()
    {
        if (checkBtn3.selected)
        {
            quality.Add("3");
        }
        else
        {
            quality.Remove("3");
        }
    }

    void checkBtn4_FGUI()
    {
        if (checkBtn4.selected)
        {
            quality.Add("4");
        }
        else
        {
            quality.Remove("4");
        }
    }

}
