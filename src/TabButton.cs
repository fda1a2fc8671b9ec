using UnityEngine;
using FairyGUI;

/// <summary>
/// Mail list tab. setItem shows the mail title in both title fields and stores an index and a
/// callback. The attachment mark is shown only for mail with an attachment that has not been
/// received. A click calls the callback with the index and moves the IsRead controller to page 1.
/// </summary>
public class TabButton : GButton
{
    private Controller read;
    private GTextField time;
    private GObject fj;

    /// <summary>
    /// 传入参数
    /// </summary>
    private int i;
    private System.Action<int> act;

    public TabButton()
        : base()
    {


    }

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        read = GetController("IsRead");
        fj = this.GetChild("fujian");
        time = GetChild("time").asTextField;
    }

    public void setRed(bool isTrue)
    {
        read.selectedIndex = isTrue ? 0 : 1;
    }

    public void setTime(string str)
    {
        this.time.text = str;
    }

    public void setItem(int i, MailData item, System.Action<int> action)
    {
        GetChild("title1").asTextField.text = item.ETitle;
        GetChild("title2").asTextField.text = item.ETitle;
        this.i = i;
        // The click handler is added only on the first setItem, while act is still null. It reads
        // this.i and act when clicked, so later calls just replace them.
        if (act == null)
        {
            onClick.Add(() =>
           {
               act(this.i);
               this.setRed(false);
           });
        }
        this.fj.visible = item.IsEnclosure == 1 && item.IsReceive == 0;
        this.act = action;
    }
    public void Click()
    {
        UIUtility.Instance.ClickButton(this);
    }
}
