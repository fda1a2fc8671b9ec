/*
 * A FairyGUI Window base for game forms that adds background music, popup open and close
 * animations, and ordered show and hide hooks. On init, Normal forms choose a music track, and
 * Popup forms that have both a "Content" and a "blackbg" child start a timer-driven bounce in
 * which the content scales from 0.4 up to 1, dips to 0.8 and returns to 1. Hiding stops that
 * bounce and, for such popups, grows the content to 1.2 and then shrinks and fades it to 0.4
 * before hiding and calling the hide callback. Other forms call the callback at once and then
 * hide. OnShown and OnHide call fixed lists of empty virtual hooks in order, and OnUpdate runs
 * every frame while the form is shown.
 */
using UnityEngine;
using FairyGUI;
using System;
using System.Collections.Generic;
public class BaseUIForm: Window{
    private UIFormMode _FormMode;

    public UIFormMode FormMode{
        get{ return _FormMode;}
        set{ _FormMode =value;}
    }

    private Dictionary<string,BaseUIForm> _LastForm;

    public Dictionary<string,BaseUIForm> LastForm{
        // The getter creates the dictionary on first read, so callers get an empty dictionary
        // instead of null, even after the setter has been given null.
        get{ if(_LastForm==null){_LastForm=new Dictionary<string, BaseUIForm>();} return _LastForm;}
        set{ _LastForm =value;}
    }

    public virtual void SetData(params object[] arvgs){
        // The argument array is stored as is in the Window's data field; a call with no arguments
        // stores an empty array.
        this.data = arvgs;
    }

    private Action _Callback;

    private GObject content;
    /// <summary>
    /// Time of the previous animation tick. Each step measures the elapsed time since it and then
    /// resets it, so the animation speed follows wall-clock time rather than frame count.
    /// </summary>
    private System.DateTime stime;
    private GObject bg;

    public virtual void SetHideCallBack(Action a){
        _Callback  = a;
    }

    /// <summary>
    /// Raises the init event.
    /// </summary>
    protected override void OnInit(){
        // Normal (page) forms opened after MainLogin clear that history and pick music by
        // tutorial progress; 999 or more counts as finished.
        if(FormMode==UIFormMode.Normal){
            if(LastForm.ContainsKey("MainLogin")){
                LastForm.Clear();
                string tempBgm = FishingUtility.guideProgress >= 999 ? "MainInterface" : "xinshouBMG";
                // The second argument is true only when the tutorial track is chosen; the other
                // branch always passes false.
                AudioManager.Instance.Play(tempBgm,FishingUtility.guideProgress < 999 ? true : false);
            }else{
                //Play BGM
                AudioManager.Instance.Play("MainInterface",false);
            }
        }

        if(FormMode==UIFormMode.Popup){
            content = this.contentPane.GetChild("Content");
            bg = this.contentPane.GetChild("blackbg");
            // A popup that lacks either child gets no open animation and keeps its authored scale,
            // and Hiding then takes its immediate path.
            if(content!=null && bg!=null){
                content.scale = new Vector2(0.4f,0.4f);
                content.alpha = 0f;
                bg.alpha = 0.7f;
                stime = System.DateTime.Now;
                Timers.inst.AddUpdate(ShowExe);
            }
        }
    }

    /// <summary>
    /// Shows the exe.
    /// </summary>
    private void ShowExe(object a){
        // The scale grows 0.6 per 120 ms and the alpha grows 1 per 120 ms. For example, a 60 ms
        // tick adds 0.3 to the scale and 0.5 to the alpha, so both reach their end values about
        // 120 ms after opening.
        float showScale = float.Parse((0.6*(System.DateTime.Now-stime).TotalMilliseconds/120f).ToString());
        float showAlpha = float.Parse(((System.DateTime.Now-stime).TotalMilliseconds/120f).ToString());
        stime = System.DateTime.Now;
        content.scale += new Vector2(showScale,showScale);
        content.alpha += showAlpha;
        // Once the scale reaches 1, control passes from ShowExe to ShowExe1 and then to ShowExe2,
        // giving the bounce.
        if(content.scaleX >= 1){
            content.scale = new Vector2(1,1);
            Timers.inst.Remove(ShowExe);
            Timers.inst.AddUpdate(ShowExe1);
            content.alpha = 1;
        }
    }
    /// <summary>
    /// Shows the exe1.
    /// </summary>
    private void ShowExe1(object a){
        // The scale falls 0.2 per 80 ms, so going from 1 to 0.8 takes about 80 ms.
        float showScale = float.Parse((0.2*(System.DateTime.Now-stime).TotalMilliseconds/80f).ToString());
        stime = System.DateTime.Now;
        content.scale -= new Vector2(showScale,showScale);
        if(content.scaleX <= 0.8){
            content.scale = new Vector2(0.8f,0.8f);
            Timers.inst.Remove(ShowExe1);
            Timers.inst.AddUpdate(ShowExe2);
        }
    }
    /// <summary>
    /// Shows the exe2.
    /// </summary>
    private void ShowExe2(object a){
        // The scale rises back at the same rate, so going from 0.8 to 1 takes another 80 ms or so.
        float showScale = float.Parse((0.2*(System.DateTime.Now-stime).TotalMilliseconds/80f).ToString());
        stime = System.DateTime.Now;
        content.scale += new Vector2(showScale,showScale);
        if(content.scaleX >= 1){
            content.scale = new Vector2(1,1);
            Timers.inst.Remove(ShowExe2);
        }
    }

    /// <summary>
    /// Display this instance.
    /// </summary>
    public virtual void Display(){
        Show();
    }


    /// <summary>
    /// Shows the hide exe group2.
    /// </summary>
    private void ShowHideExeGroup2(object a){
        // The scale falls 0.8 per 80 ms, so going from 1.2 to 0.4 takes about 80 ms. The backdrop
        // loses a fixed 0.04 of alpha per tick whatever the elapsed time, so its fade depends on
        // the frame rate, and it is set to 0 at the end.
        float showScale = float.Parse((0.8*(System.DateTime.Now-stime).TotalMilliseconds/80f).ToString());
        float showAlpha = float.Parse(((System.DateTime.Now-stime).TotalMilliseconds/80f).ToString());
        stime = System.DateTime.Now;
        content.scale -= new Vector2(showScale,showScale);
        content.alpha -= showAlpha;
        bg.alpha -= 0.04f;
        if(content.scaleX <= 0.4){
            content.scale = new Vector2(0.4f,0.4f);
            Timers.inst.Remove(ShowHideExeGroup2);
            content.alpha = 0;
            bg.alpha = 0;
            // On this animated path Hide runs before the callback, while the immediate path in
            // Hiding calls the callback first.
            Hide();
            //hide end callback
            if(_Callback!=null){
                _Callback();
            }
        }
    }
    private void ShowHideExeGroup1(object a){
        // The scale grows 0.2 per 120 ms from wherever the open animation left it, so going from 1
        // to 1.2 takes about 120 ms.
        float showScale = float.Parse((0.2*(System.DateTime.Now-stime).TotalMilliseconds/120f).ToString());
        stime = System.DateTime.Now;
        content.scale += new Vector2(showScale,showScale);
        if(content.scaleX >= 1.2){
            content.scale = new Vector2(1.2f,1.2f);
            Timers.inst.Remove(ShowHideExeGroup1);
            Timers.inst.AddUpdate(ShowHideExeGroup2);
        }
    }

    /// <summary>
    /// A one-shot opt-out: the immediate branch of Hiding resets it to true, so
    /// SetPlayCloseAct(false) affects only the next close.
    /// </summary>
    bool isplayCloseAct = true;
    public void SetPlayCloseAct(bool v=true){
        isplayCloseAct = v;
    }

    /// <summary>
    /// Hiding this instance.
    /// </summary>
    public virtual void Hiding(){
        // The open steps are removed first so that an unfinished open animation cannot keep
        // changing the scale during the close.
        Timers.inst.Remove(ShowExe);
        Timers.inst.Remove(ShowExe1);
        Timers.inst.Remove(ShowExe2);
        // This branch returns at once; Hide and the callback happen frames later, inside
        // ShowHideExeGroup2.
        if(FormMode==UIFormMode.Popup && content!=null && bg!=null && isplayCloseAct){
            stime = System.DateTime.Now;
            Timers.inst.AddUpdate(ShowHideExeGroup1);
        }else{
            isplayCloseAct = true;
            //hide end callback
            if(_Callback!=null){
                _Callback();
            }
            Hide();
        }
    }

    /// <summary>
    /// Redisplay this instance.
    /// </summary>
    public virtual void Redisplay(){
        // The form is refilled through SetData with no arguments before it is shown again.
        this.SetData();
        Show();
    }

    public virtual void ExeGuideDialogue(int triggerGuideID){
        Debug.Log("Exe triggerGuideID: "+triggerGuideID);
    }

    /// <summary>
    /// Runs the forms' own show steps, under each name the forms give them, then calls OnUpdate
    /// once a frame while the form is shown.
    /// </summary>
    protected override void OnShown(){
        // Overrides run in exactly this order. UpdateExe is registered last, so OnUpdate first
        // runs only after every show hook has finished.
        OnShow(); FormOnShow(); OnOpen(); OnAddForm(); OnShowExec(); OnRefresh(); UpdatePanel();
        InitData(); OnShowAfter(); OnDisplay(); ShowForm(); RefreshUI(); OnPanelShow(); OnFillData();
        OnEnable(); LoadTween(); OnRefreshData(); OnFormShown();
        Timers.inst.AddUpdate(UpdateExe);
    }

    /// <summary>
    /// Runs the forms' own hide steps, under each name the forms give them.
    /// </summary>
    protected override void OnHide(){
        // The frame update is stopped before any hide hook runs, so OnUpdate never sees a
        // half-closed form.
        Timers.inst.Remove(UpdateExe);
        FormOnHide(); OnClose(); OnRemoveForm(); OnHided(); OnBackExec(); OnQuitAnim(); OnCloseForm();
        Recycle(); OnRemove(); OnRelease(); OnRecycle(); OnPanelHide(); OnCloseDo(); HideForm();
        DoCloseAnimation(); ClearForm(); OnDisable(); OnDestroy(); OnFormHidden(); AfterFormHidden();
    }

    /// <summary>
    /// This adapts OnUpdate to the Timers callback signature, which takes an object argument.
    /// </summary>
    private void UpdateExe(object a){
        OnUpdate();
    }

    protected virtual void OnUpdate(){}
    protected virtual void OnShow(){}
    protected virtual void FormOnShow(){}
    protected virtual void OnOpen(){}
    protected virtual void OnAddForm(){}
    protected virtual void OnShowExec(){}
    protected virtual void OnRefresh(){}
    protected virtual void UpdatePanel(){}
    protected virtual void InitData(){}
    protected virtual void OnShowAfter(){}
    protected virtual void OnDisplay(){}
    protected virtual void ShowForm(){}
    protected virtual void RefreshUI(){}
    protected virtual void OnPanelShow(){}
    protected virtual void OnFillData(){}
    protected virtual void OnEnable(){}
    protected virtual void LoadTween(){}
    protected virtual void OnRefreshData(){}
    protected virtual void OnFormShown(){}
    protected virtual void FormOnHide(){}
    protected virtual void OnClose(){}
    protected virtual void OnRemoveForm(){}
    protected virtual void OnHided(){}
    protected virtual void OnBackExec(){}
    protected virtual void OnQuitAnim(){}
    protected virtual void OnCloseForm(){}
    protected virtual void Recycle(){}
    protected virtual void OnRemove(){}
    protected virtual void OnRelease(){}
    protected virtual void OnRecycle(){}
    protected virtual void OnPanelHide(){}
    protected virtual void OnCloseDo(){}
    protected virtual void HideForm(){}
    protected virtual void DoCloseAnimation(){}
    protected virtual void ClearForm(){}
    protected virtual void OnDisable(){}
    protected virtual void OnDestroy(){}
    protected virtual void OnFormHidden(){}
    protected virtual void AfterFormHidden(){}
}
