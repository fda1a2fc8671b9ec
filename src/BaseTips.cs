using UnityEngine;
using FairyGUI;
/// <summary>
/// Base for tooltip components; subclasses override SetData and Display, which do nothing here.
/// </summary>
public class BaseTips : GComponent {

    /// <summary>
    /// 设置数据
    /// </summary>
    public virtual void SetData(params object[] arvgs){
        
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public virtual void Display(){

    }
}
