/*
 * Popup wait message. SetData stores an optional text, and OnShown shows it or falls back to a
 * string-table text. Hiding clears the stored text, so the next show without text uses the
 * fallback again.
 */
using FairyGUI;

public class LoadingWaitUI : BaseUIForm
{
    GTextField text;
    string strText;
    private static LoadingWaitUI _instance = null;
    public static LoadingWaitUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadingWaitUI();
                _instance.FormMode = UIFormMode.Popup;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            strText = arvgs[0].ToString();
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("LoadingPackage", "loading").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        text = contentPane.GetChild("text").asTextField;
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Null or empty text falls back to string row 406.
        text.text = !string.IsNullOrEmpty(strText) ? strText : LoadTables.GetInstance().GetValue<Game_StringTable>(406).msg;
    }

    public override void Hiding()
    {
        base.Hiding();
        strText = string.Empty;
    }
}
