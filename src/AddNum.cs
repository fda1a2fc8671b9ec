/*
 * Shows a short-lived floating value popup. SetData must run first: it stores the variant, the
 * value and a screen position. Display then instantiates the asset for that variant, adds it to
 * GRoot at that position and writes the value into its "text" field. It then plays transition
 * "t0", whose completion calls Dispose to remove the popup. If starting the transition throws, the
 * popup is disposed at once and the exception is logged.
 */
using UnityEngine;
using FairyGUI;

/// <summary>
/// Chooses the asset Display builds; the value arrives boxed as the first SetData argument and is
/// unboxed by a cast.
/// </summary>
public enum AddNumType
{
	common,
	commonText,
	commonStar,
	scale,
	text,
	common_2,
	bloodNum,
}

public class AddNum : BaseTips
{
    private GComponent popup;
    private Transition popupTransition;
    private GTextField count;
    private AddNumType type;
    private object value;
    private Vector2 offset3dModelCamera;
    public override void Display()
    {
        // common and commonText share one asset; any type not listed leaves popup unset.
        switch (type)
        {
            case AddNumType.common:
                popup = UIPackage.CreateObject("GameuiPackage", "AddNum1").asCom;
                break;
            case AddNumType.commonText:
                popup = UIPackage.CreateObject("GameuiPackage", "AddNum1").asCom;
                break;
            case AddNumType.commonStar:
                popup = UIPackage.CreateObject("ChapterPackage", "Addstar").asCom;
                break;
            case AddNumType.scale:
                popup = UIPackage.CreateObject("GameuiPackage", "AddNum2").asCom;
                break;
            case AddNumType.text:
                popup = UIPackage.CreateObject("GameuiPackage", "AddJN").asCom;
                break;
            case AddNumType.common_2:
                popup = UIPackage.CreateObject("GameuiPackage", "AddNum4").asCom;
                break;
            case AddNumType.bloodNum:
                popup = UIPackage.CreateObject("GameuiPackage", "AddNum5").asCom;
                break;
            default:
                break;
        }
        // Turned off so the floating value never intercepts clicks meant for the UI beneath it.
        popup.touchable = false;
        GRoot.inst.AddChild(popup);
        count = popup.GetChild("text").asTextField;
        popupTransition = popup.GetTransition("t0");
        popup.x = offset3dModelCamera.x;
        popup.y = offset3dModelCamera.y;
        count.text = value.ToString();
        try {
            // The popup lives only as long as transition t0: the completion callback disposes it,
            // so no caller has to remove it.
            popupTransition.Play(()=> {
                Dispose();
            });
        }
        catch (System.Exception e)
        {
            Dispose();
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Arguments are positional: [0] AddNumType, [1] the shown value, [2] a Vector2 position.
    /// Absent trailing ones keep whatever an earlier call stored.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs == null) return;
        if (arvgs.Length > 0)
        {
            type = (AddNumType)arvgs[0];
        }
        if (arvgs.Length > 1)
        {
            value = arvgs[1];
        }
        if (arvgs.Length > 2)
        {
            offset3dModelCamera = (Vector2)arvgs[2];
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        // Passing true has FairyGUI dispose the popup as well as detach it.
        GRoot.inst.RemoveChild(popup,true);
    }

}
