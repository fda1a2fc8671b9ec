/*
 * Shows the outcome of a draw as a popup singleton form. LuckyLottery passes the gift list and
 * coupon count through SetData, which refreshes at once when the form is already showing.
 * OnRefresh hides every control and starts a repeating timer: exactly ten gifts are revealed one
 * per tick in the list, while any other count shows only the first gift in a single panel. The
 * form's own draw buttons call back into LuckyLottery, so a new result can arrive while this form
 * is open.
 */
using UnityEngine;
using FairyGUI;
using LitJson;
using System.Collections.Generic;
using System;

public class LuckyLotteryResult : BaseUIForm
{
    private GList gift_list;

    private GObject gift_one;

    private GButton okBtn;

    private GButton Btn_Once;

    private GButton Btn_TenTime;

    private List<Gift> mGiftList = new List<Gift>();

    /// <summary>
    /// Second SetData argument, the coupon count passed along from LuckyLottery.
    /// </summary>
    private int leftNum;

    private static LuckyLotteryResult _instance;

    public static LuckyLotteryResult Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new LuckyLotteryResult();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    #region 初始化UI
    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ActivityPackage", "gift_get").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        gift_list = contentPane.GetChild("gift_list").asList;
        gift_one = contentPane.GetChild("gift_one");
        okBtn = contentPane.GetChild("okBtn").asButton;
        Btn_Once = contentPane.GetChild("bt_one").asButton;
        Btn_TenTime = contentPane.GetChild("bt_ten").asButton;
        contentPane.GetChild("light2").touchable = false;
        gift_list.itemRenderer = GiftItemRenderer;

        okBtn.onClick.Set(close);       
        Btn_Once.onClick.Set(()=> {
            LuckyLottery.Instance.Once();
        });
        Btn_TenTime.onClick.Set(()=> {
            LuckyLottery.Instance.TenTime();
        });
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // Arguments are positional: index 0 must be a List<Gift> and index 1 a boxed int or the
        // cast throws; a missing argument keeps the previous value.
        if (arvgs.Length > 0)
        {
            mGiftList = (List<Gift>)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            leftNum = (int)arvgs[1];
        }

        // If the form is already on screen, refreshing here replays the reveal with the new gifts.
        if (UIManager.Instance.IsShowUIForm("LuckyLotteryResult"))
        {
            OnRefresh();
        }
    }

    protected override void OnRefresh()
    {
        base.OnRefresh();
       
        OncetedRefresh();
    }

    //1次刷新界面
    void OncetedRefresh()
    {      
        // Every control is hidden and the counters reset before the reveal starts, so a second
        // draw does not show the previous result.
        okBtn.visible = false;
        gift_one.visible = false;
        Btn_Once.visible = false;
        Btn_TenTime.visible = false;
        gift_list.numItems = 0;
        mItemShowDlyTime = 0;
        itemCount = 0;
        // Ten gifts use the staggered list reveal; any other count takes the single gift path,
        // which reads mGiftList[0] and so needs at least one gift.
        if (mGiftList.Count == 10)
        {
            TenItemTimer();
        }
        else
        {          
            OnceItemTimer();           
        }            
    }

    void OnceItemTimer()
    {
        // A repeat count of 0 makes Timers call the handler every 0.1 seconds until it is removed;
        // OnceTimeOver removes itself at the end of its first call.
        Timers.inst.Add(0.1f, 0, OnceTimeOver);
    }

    void OnceTimeOver(object param)
    {
        gift_one.visible = true;
        PropTable _prop = LoadTables.GetInstance().GetValue<PropTable>(mGiftList[0].GiftID);        
        GGraph gGraph = gift_one.asCom.GetChild("effect").asGraph;
        // Animation "2" and "3" each play their own effect prefab on the graph and make it opaque;
        // any other value hides the graph by setting alpha to 0.
        if (mGiftList[0].Animation == "2")
        {
            gGraph.alpha = 1f;
            UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_choujiang_dajiang", gGraph, new Vector3(0f, 0f, 1000f), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0f, 0f, 0f), false, true);
        }
        else if (mGiftList[0].Animation == "3")
        {
            gGraph.alpha = 1f;
            UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_choujiang_tejiang", gGraph, new Vector3(0f, 0f, 1000f), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0f, 0f, 0f), false, true);
        }
        else
        {
            gGraph.alpha = 0f;
        }
 
        gift_one.asCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", _prop.Pic);
        gift_one.asCom.GetChild("num").asTextField.text = mGiftList[0].GiftNOD.ToString();
        gift_one.asCom.GetChild("name").asTextField.text = _prop.PropName;
        gift_one.asCom.GetChild("bgbox").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", _prop.Quality);
        gift_one.onClick.Set(()=> {
            TipsBox.Instance.ShowItemTipsPanel(_prop);
        });

        Transition trans = gift_one.asCom.GetTransition("t0");
        okBtn.visible = true;
        Btn_Once.visible = true;
        trans.Play(delegate { });
        // Removing itself here turns the endless timer into a single delayed reveal.
        Timers.inst.Remove(OnceTimeOver);
    }

    int mItemShowDlyTime;

    void TenItemTimer()
    {
        Timers.inst.Add(0.1f, 0, TenItemTimeOver);
    }
   
    /// <summary>
    /// Each 0.1 second tick adds one row, so ten gifts appear over about one second; setting
    /// numItems renders the new row through GiftItemRenderer before its t0 transition plays, and
    /// once itemCount reaches the gift count the timer removes itself.
    /// </summary>
    void TenItemTimeOver(object param)
    {
        if (itemCount < mGiftList.Count)
        {
            gift_list.numItems = itemCount + 1;
            Transition trans = gift_list.GetChildAt(itemCount).asCom.GetTransition("t0");
            okBtn.visible = true;
            Btn_TenTime.visible = true;
            trans.Play(delegate { });
            itemCount++;
        }
        else
        {
            Timers.inst.Remove(TenItemTimeOver);
        }
    }

    /// <summary>
    /// Number of gifts already revealed in the ten gift list; OncetedRefresh resets it to 0.
    /// </summary>
    int itemCount;

    /// <summary>
    /// Fills one list row from the prop table and the gift's count. The effect choice matches
    /// OnceTimeOver but toggles visibility instead of alpha, and the click handler is replaced each
    /// time, so the row opens the tip for the gift it now shows.
    /// </summary>
    void GiftItemRenderer(int index, GObject obj)
    {
        PropTable _prop = LoadTables.GetInstance().GetValue<PropTable>(mGiftList[index].GiftID);

        obj.asCom.GetChild("icon").asLoader.url = string.Format("ui://HuluUi/{0}", _prop.Pic);
        obj.asCom.GetChild("num").asTextField.text = mGiftList[index].GiftNOD.ToString();
        obj.asCom.GetChild("bgbox").asLoader.url = string.Format("ui://BagPackage/pz_box{0}", _prop.Quality);
        obj.asCom.GetChild("name").asTextField.text = _prop.PropName;

        GGraph gGraph = obj.asCom.GetChild("effect").asGraph;
        if (mGiftList[index].Animation == "2")
        {
            gGraph.visible = true;                
            UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_choujiang_dajiang", gGraph, new Vector3(0f, 0f, 1000f), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0f, 0f, 0f), false, true);
        }
        else if (mGiftList[index].Animation == "3")
        {
            gGraph.visible = true;               
            UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_choujiang_tejiang", gGraph, new Vector3(0f, 0f, 1000f), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0f, 0f, 0f), false, true);
        }
        else {
            gGraph.visible = false;
        }
        
        obj.onClick.Set(()=> {
            TipsBox.Instance.ShowItemTipsPanel(_prop);
        });
    }

    protected override void OnRemove()
    {
        UIManager.Instance.RemoveUIForm("LuckyLotteryResult");
    }

    void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("LuckyLotteryResult");
    }
}
#endregion
