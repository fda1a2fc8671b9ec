/*
 * Shows a match's result list. SetData stores the match id from the first argument, and OnOpen
 * requests the record page through the HTTP helper. On success, the response becomes mdata and
 * sets the list item count, which makes FairyGUI call ListItemRendererByUrl once per index to fill
 * each row.
 */
using System.Collections.Generic;

using FairyGUI;

using UnityEngine;

public class PvpResultUI : BaseUIForm
{
    //private

    //3.实例
    private static PvpResultUI _instance;
    public static PvpResultUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PvpResultUI();
                _instance.FormMode = UIFormMode.Popup;
            }
            return PvpResultUI._instance;
        }
    }

    int match_id;
    GList list;
    PvpResultData mdata;
    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("pvpPackage", "result").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        var content = contentPane.GetChild("Content").asCom;
        list = content.GetChild("ItemList").asList;
        list.itemRenderer = ListItemRendererByUrl;
        // Starts empty so no row renders before mdata exists.
        list.numItems = 0;
        content.GetChild("frame").asCom.GetChild("closeButton").onClick.Set((EventContext context) => {
            UIManager.Instance.CloseOrReturnUIForms("PvpResultUI");
        });
    }

    /// <summary>
    /// Each list item must be a PvpResultItem; otherwise the cast throws.
    /// </summary>
    void ListItemRendererByUrl(int index, GObject go)
    {
        ((PvpResultItem)go).SetData(mdata.DataList[index]);
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);

        match_id = (int)arvgs[0];
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // The three keys are paired in order with match_id, 1 and 50. match_id is whatever the
        // last SetData stored.
        Singleton<HttpHelper>.Instance.CommonRequest<PvpResultData>("InterfaceQpApi/GetPVPCompetitionRecord.aspx", _OnGetPVPCompetitionRecord, new List<string> { "pt", "pi", "ps" }, new List<object> { match_id, 1, 50 });
    }

    void _OnGetPVPCompetitionRecord(HttpConvert convert)
    {
        // A non-zero code leaves mdata and the list untouched and shows the server message
        // instead.
        if (convert.code == 0)
        {
            mdata = (PvpResultData)convert.data;
            list.numItems = FishingUtility.GetListCount(mdata.DataList);
        }
        else
        {
            TipsBox.Instance.ShowTipsBox(convert.msg);
        }
    }

    void OnClickClose()
    {
        
    }

    protected override void OnQuitAnim()
    {
        
    }
}
