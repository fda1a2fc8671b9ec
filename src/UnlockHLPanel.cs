/*
 * Popup that shows a BatteryData's 3D model with a text effect and dismisses itself after three
 * seconds. SetData must supply the BatteryData before showing. OnShown loads the model and starts
 * the timer. close stops the timer, unloads the model and closes the form.
 */
using FairyGUI;
using UnityEngine;

public class UnlockHLPanel : BaseUIForm
{
    private ModelView modelView;
    private BatteryData data;

    private static UnlockHLPanel _instance = null;
    public static UnlockHLPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnlockHLPanel();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // There is no length check: an empty argument list throws, and an argument that is not a
        // BatteryData fails the cast.
        data = (BatteryData)arvgs[0];
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("HLTrainPackage", "tips_lock").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        modelView = (ModelView)contentPane.GetChild("modelView");
    }

    protected override void OnShown()
    {
        base.OnShown();
        // play is passed as LoadModel's last argument and in turn calls modelView.Play.
        modelView.LoadModel(data.id,
                            data,
                            null,
                            new Vector3(0, -2.8f, 22.5f),
                            new Vector3(10, 180, 0),false,
                            play);

        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_jscg_text", contentPane.GetChild("textEffect").asGraph, new Vector3(0, 0, 1000), f.PREFAB_SCALE_IN_GGRAPH, new Vector3(0, 180, 0),false,true);

        // A repeat count of 0 would keep firing, but close removes its own timer, so it runs once.
        Timers.inst.Add(3, 0, close);
    }

    protected override void OnHided()
    {
        UIManager.Instance.RemoveUIForm("UnlockHLPanel");
    }

    void close(object param)
    {
        Timers.inst.Remove(close);
        modelView.ID = 0;
        modelView.RenderImage.UnloadModel();
        UIManager.Instance.CloseOrReturnUIForms("UnlockHLPanel");
    }

    void play()
    {
        modelView.Play();
    }
}
