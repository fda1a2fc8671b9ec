/*
 * Shows a popup loading screen with no progress bar: a description line, a random tip from
 * TipsTable and two looping 2D effects. OnInit builds the view once and tries to read the tips
 * table. OnShown sets the description from the first data argument, or a fixed default, and starts
 * a five-second timer. timer_event then swaps in a new tip, or keeps retrying the table load if it
 * was not ready at init. OnHided clears isShowOfEnterBattle and removes the form from UIManager.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using System;

public class LoadingNobarUI : BaseUIForm
{
    public static bool isShowOfEnterBattle = false;
    GTextField desc;
    GTextField tips;
    GObject line;

    private static LoadingNobarUI _instance = null;
    private Dictionary<int, object> dict_tips;
    public static LoadingNobarUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadingNobarUI();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("LoadingPackage", "loading_nobar").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        desc = contentPane.GetChild("text").asTextField;
        tips = contentPane.GetChild("tips").asTextField;
        line = contentPane.GetChild("line");


        if (LoadTables.GetInstance() != null)
        {
            // Stays null when LoadTables has not been created yet, so OnShown blanks the tip and
            // timer_event retries the load later.
            dict_tips = LoadTables.GetInstance().GetDict<TipsTable>();
        }

        UIUtility.Instance.PlayRes2DEffect("PrefabsRes2D/Huluwa", contentPane.GetChild("position_wa").asGraph, Vector3.zero, f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true, true);
        UIUtility.Instance.PlayRes2DEffect("PrefabsRes2D/xiezijing", contentPane.GetChild("position_xiezi").asGraph, Vector3.zero, f.PREFAB_SCALE_IN_GGRAPH, Vector3.zero, false, true, true);
    }

    protected override void OnShown()
    {
        base.OnShown();

        if (data is object[] args && args.Length > 0)
        {
            setDesc(args[0].ToString());
        }
        else
        {
            setDesc("正火速前往魔窟营救老爷爷，请稍后…");
        }
        if (dict_tips != null)
        {
            // The tip is looked up by an int key drawn with Random.Range, and that key must exist
            // in the dictionary or the indexer throws.
            tips.text = ((TipsTable)dict_tips[UnityEngine.Random.Range(1, dict_tips.Count)]).Content;
        }
        else
        {
            tips.text = string.Empty;
        }

        // A repeat count of 0 makes FairyGUI's Timers call timer_event every five seconds until it
        // is removed.
        Timers.inst.Add(5f, 0, timer_event);

    
    }

    public void setDesc(string txt)
    {
        desc.text = txt;
        // The divider hides for an empty description and otherwise spans the text width plus 300,
        // so text 200 wide gives a 500-wide line.
        line.visible = txt != string.Empty;
        line.width = desc.textWidth + 300;
    }

    protected override void OnHided()
    {
        isShowOfEnterBattle = false;
        UIManager.Instance.RemoveUIForm("LoadingNobarUI");
    }

    void timer_event(object param)
    {
        if (dict_tips != null)
        {
            tips.text = ((TipsTable)dict_tips[UnityEngine.Random.Range(1, dict_tips.Count)]).Content;
        }
        else if (LoadTables.GetInstance() != null)
        {
            UnityEngine.Debug.Log("GetDict<TipsTable>");
            dict_tips = LoadTables.GetInstance().GetDict<TipsTable>();
        }
    }
}
