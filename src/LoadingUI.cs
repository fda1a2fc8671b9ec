/*
 * Full-screen loading view with a progress bar and two particle effects. SetData chooses a
 * LoadingType, OnShown picks the caption from the string table by that type, and callers move the
 * bar through SetValue.
 */
using FairyGUI;
using UnityEngine;

public class LoadingUI : BaseUIForm
{
    GProgressBar bar;
    GGraph effect1;
    GGraph effect2;

    GTextField text;
    LoadingType type;

    private static LoadingUI _instance = null;
    public static LoadingUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadingUI();
                _instance.FormMode = UIFormMode.Normal;
            }
            return _instance;
        }
    }

    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // With no arguments, the type from the previous show is kept, because the single instance
        // is reused.
        if (arvgs.Length > 0)
        {
            type = (LoadingType)arvgs[0];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("LoadPackage", "loading").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        bar = contentPane.GetChild("progress").asProgress;
        effect1 = bar.GetChild("effect1").asGraph;
        effect2 = bar.GetChild("effect2").asGraph;
        text = contentPane.GetChild("text").asTextField;

        GameObject effect = UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_loading", effect1, new Vector3(0, 0, 1000), new Vector3(50, 50, 50), new Vector3(0, 0, 0), false, true);

        GameObject obj2 = UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_loading_fsq", effect2, new Vector3(0, 0, 1000), new Vector3(1, 1, 1), new Vector3(0, 0, 0), false, true);

        // Sets collision plane 0 of the second effect's particle system to the ui_loading_pzb
        // transform inside the first effect, so the second effect's particles collide with that
        // object.
        obj2.GetComponent<ParticleSystem>().collision.SetPlane(0, effect.transform.Find("ui_loading_pzb"));
    }

    protected override void OnShown()
    {
        base.OnShown();
        // ENTER uses string row 99, and every other type uses row 98.
        text.text = type == LoadingType.ENTER ? LoadTables.GetInstance().GetValue<Game_StringTable>(99).msg : LoadTables.GetInstance().GetValue<Game_StringTable>(98).msg;
    }

    public void SetValue(float value,int max)
    {
        bar.value = value;
        bar.max = max;
    }
}
