/*
 * Scrolling news ticker. setData queues messages, and a one-second repeating timer starts the next
 * one when the text field is empty. Move01 slides it left 2.5 units every 0.01 seconds from x 500
 * until it is fully off the left edge, then clears it and hides the ticker if the queue is empty.
 */
using FairyGUI;
public class TopNews:GComponent
{
    GTextField info;
    System.Collections.Generic.List<string> szLg=new System.Collections.Generic.List<string>();
    public TopNews( ) : base ( )
    {
    }
    public override void ConstructFromXML(FairyGUI.Utils.XML cxml)
    {
        base.ConstructFromXML(cxml);
        this.info=GetChild("info").asTextField;
        this.info.text=string.Empty;
        Timers.inst.Add(1,0,play);
    }
    public void setData(string a)
    {
        this.szLg.Add(a);
    }
    void play(object param)
    {
        // Empty text marks the ticker as idle, so only one message scrolls at a time.
        if(szLg.Count!=0 && this.info.text==string.Empty)
        {
            this.visible=true;
            this.info.text=szLg[0];
            szLg.RemoveAt(0);
            this.info.x=500;
            Timers.inst.Add(0.01f,0,Move01);
        }
    }
    void Move01(object param)
    {
        this.info.x-=2.5f;
        // E.g. with width 300, moving from 500 to -300 takes 320 steps.
        if(this.info.x<=-1*this.info.width)
        {
            Timers.inst.Remove(Move01);
            this.info.text=string.Empty;
            if(szLg.Count==0)
            {
                   this.visible=false;
            }
        }
    }
}
