/*
 * Shows a popup list of achievement tasks for the logged-in user. Each time the panel is shown,
 * Refresh requests the achievement list over HTTP with the user ID. On response it refreshes the
 * main UI red point, sorts the tasks and sets the list's item count. RenderListItem then fills
 * each row from that sorted list.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class AchievementPanel : BaseUIForm
{
    private GList list;
    private GButton empty;
    private List<TaskInfo> tasklist;
    
    public static AchievementPanel _instance;
    /// <summary>
    /// Creates the single instance on first access and marks it as a popup form.
    /// </summary>
    public static AchievementPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AchievementPanel();
                _instance.FormMode = UIFormMode.Popup;
            }

            return _instance;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.contentPane = UIPackage.CreateObject("TaskPackage", "achieve").asCom;
        UIUtility.Instance.SetUISize(this.contentPane);
        var content = contentPane.GetChild("Content").asCom;
        list = content.GetChild("ItemList").asList;
        var frame = content.GetChild("frame").asCom;
        frame.GetChild("closeButton").onClick.Set(close);
        // Rows are drawn on demand from tasklist, so this renderer must be set before numItems is
        // assigned.
        list.itemRenderer = RenderListItem;
    }

    protected override void OnShow()
    {
        base.OnShow();
        Refresh();
    }

    public void Refresh()
    {
        HttpHelper.Instance.requestUIDTime<TaskData>("InterfaceQpApi/Task/TaskAchievementList.aspx",delegate(HttpConvert http)
        {
            MainUI.Instance.RefreshRedPoint();
            tasklist = (http.data as TaskData).List;
            // Unreceived tasks sort before received ones, and within the same Received state
            // finished tasks come first; for example, unreceived-unfinished versus
            // received-finished returns -1.
            tasklist.Sort((a,b)=>
            {
                // Received Finished 
                if (a.Received == "Y" && b.Received == "N")
                {
                    return 1;
                }
                if (a.Received == "N" && b.Received == "Y")
                {
                    return -1;
                }

                if (a.Finished == "Y" && b.Finished == "N")
                {
                    return -1;
                }
                if (a.Finished == "N" && b.Finished == "Y")
                {
                    return 1;
                }
                return 0;
            });
            // Assigning the count makes the list call RenderListItem for its rows, so tasklist
            // must already be sorted here.
            list.numItems = tasklist.Count;
        },MainUI.LoginMsg.dwUserID.ToString());
    }

    

    void RenderListItem(int index, GObject obj)
    {
        TaskItem enterItem = (TaskItem)obj;
        // The row index maps directly into the sorted tasklist.
        enterItem.SetItem(2, tasklist[index]);
    }
    
    protected override void OnHide()
    {
        // Removes the form from the UI manager whenever the panel hides.
        UIManager.Instance.RemoveUIForm("AchievementPanel");
    }

    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("AchievementPanel");
    }
}
