/*
 * Popup that shows the guild skill help panel. Its only behaviour is the close button, wired in
 * OnInit, which closes or returns from the form by its registered name.
 */
using FairyGUI;

public class GuildSkillHelpUI : BaseUIForm
{
    private static GuildSkillHelpUI instance;
    #region 界面资源
    public static GuildSkillHelpUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuildSkillHelpUI();
                instance.FormMode = UIFormMode.Popup;
            }
            return instance;
        }
    }

    protected override void OnInit()
    {
        contentPane = UIPackage.CreateObject("ClubPackage", "guild_skill_help").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        contentPane.GetChild("Content").asCom.GetChild("frame").asCom.GetChild("closeButton").onClick.Set(() => {
            UIManager.Instance.CloseOrReturnUIForms("GuildSkillHelpUI");
        });
    }
    #endregion

   
}
