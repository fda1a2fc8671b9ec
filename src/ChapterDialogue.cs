/*
 * Popup shown before a level: SetData stores the player's gate record and the level row,
 * OnFormShown fills the picture and name from that row, and a click anywhere closes it and opens
 * ChapterPanel with the same two values.
 */
using FairyGUI;

/// <summary>
/// 第一次打一关前的开场：关卡的图和名字，点一下进入关卡详情（ChapterPanel）。
/// </summary>
public class ChapterDialogue : BaseUIForm
{
    GLoader icon;
    GTextField content;

    Gate gate;
    GroupList_GateTable group;

    static ChapterDialogue instance;

    public static ChapterDialogue Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChapterDialogue();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    /// <summary>
    /// arvgs[0] 玩家在这关的记录（Gate，可为 null），arvgs[1] 这关（GroupList_GateTable）
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        // With fewer than two arguments the previous gate and group are kept.
        if (arvgs.Length > 1)
        {
            gate = (Gate)arvgs[0];
            group = (GroupList_GateTable)arvgs[1];
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        contentPane = UIPackage.CreateObject("ChapterPackage", "ChapterDialogue").asCom;
        UIUtility.Instance.SetUISize(contentPane);
        icon = contentPane.GetChild("icon").asLoader;
        content = contentPane.GetChild("content").asTextField;
        // The whole pane takes the click, not a button.
        contentPane.onClick.Set(OnContinue);
    }

    protected override void OnFormShown()
    {
        base.OnFormShown();
        // group must be set before showing; its Pic names an item in ChapterPackage.
        icon.url = string.Format("ui://ChapterPackage/{0}", group.Pic);
        content.text = group.Name;
    }

    void OnContinue()
    {
        // Closes first, then opens ChapterPanel, passing gate even when it is null.
        UIManager.Instance.CloseOrReturnUIForms("ChapterDialogue");
        UIManager.Instance.ShowUIForms("ChapterPanel", gate, group);
    }

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("ChapterDialogue");
    }
}
