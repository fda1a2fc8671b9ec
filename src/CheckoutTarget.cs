/*
 * Shows one result row: the finish loader gets a success or failure sign, and the text gets the
 * caption.
 */
using UnityEngine;
using FairyGUI;

/// <summary>
/// 结算页面的3个物品
/// </summary>
public class CheckoutTarget : GComponent
{
    private GLoader finish;
    private GTextField target;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        finish = GetChild("finish").asLoader;
        target = GetChild("text").asTextField;
    }

    public void SetData(bool Istrue,string contxt)
    {
        finish.url = string.Format("ui://HuluUi/{0}", Istrue == true ? "Sign_success" : "Sign_fail");
        target.text = contxt;
    }
}
