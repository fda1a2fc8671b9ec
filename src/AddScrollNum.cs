/*
 * Lazily created popup singleton that counts a number up to its target. SetData stores the target
 * and places the form. When the form is added, StartShow attaches a handler to the timer's
 * OnStart. On each firing the handler raises the shown text by a fixed step until the total is no
 * longer below the target. It then writes the exact target and resets the timer.
 */
using UnityEngine;
using FairyGUI;

public class AddScrollNum : BaseUIForm
{
    private static AddScrollNum _instance;
    /// <summary>
    /// 单例模式
    /// </summary>
    public static AddScrollNum Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AddScrollNum();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }
    GTextField count;
    private AddNumType type;
    private int num;
    private Vector2 offset3dModelCamera;
    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("GameuiPackage", "AddNum3").asCom;
        count = contentPane.GetChild("text").asTextField;
       
    }
    private void StartShow()
    {
        // poor is captured by the closure, so its running total survives between timer firings.
        int poor = 0;
        MyTimer time = new MyTimer(0.02f, -1);
        time.OnStart += () => {
            if(poor < num)
            {
                // The step is num/15 rounded up, e.g. num 100 gives 7 per firing. A num of 0 goes
                // straight to the else branch and shows 0.
                poor += Mathf.CeilToInt(num / 15f) ;
                count.text = poor.ToString();
            }
            else
            {
                count.text = num.ToString();
                time.Reset();
            }
           
        };
        time.Start();
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs == null) return;
        if (arvgs.Length > 0)
        {
            num = (int)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            offset3dModelCamera = (Vector2)arvgs[1];
            // The form itself is moved, so the whole counter appears at the given position.
            x = offset3dModelCamera.x;
            y = offset3dModelCamera.y;
        }
    }

    protected override void OnAddForm()
    {
        base.OnAddForm();
        StartShow();
    }

    protected override void OnRemoveForm()
    {
        UIManager.Instance.RemoveUIForm("AddScrollNum");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("AddScrollNum");
    }
}
