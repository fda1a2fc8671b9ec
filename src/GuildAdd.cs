/*
 * Fills one row of a guild search result from a CuildSearchInfo and sends a join request for that
 * guild.
 */
using FairyGUI;

/// <summary>
/// 搜索公会列表中的一行：图标、名称、会长、等级、人数、说明和申请加入按钮。
/// </summary>
public class GuildAdd : GComponent
{
    private GLoader icon;
    private GTextField nameTxt;
    private GTextField master;
    private GTextField grade;
    private GTextField num;
    private GTextField desc;
    private GButton joinBtn;
    /// <summary>
    /// The row keeps the data from setItem so that join can send its ID.
    /// </summary>
    private CuildSearchInfo info;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        icon = GetChild("icon").asLoader;
        nameTxt = GetChild("name").asTextField;
        master = GetChild("master").asTextField;
        grade = GetChild("grade").asTextField;
        num = GetChild("num").asTextField;
        desc = GetChild("desc").asTextField;
        joinBtn = GetChild("join").asButton;
        // Set replaces any earlier click handler instead of adding another one.
        joinBtn.onClick.Set(join);
    }

    public void setItem(CuildSearchInfo data)
    {
        info = data;
        icon.url = string.Format("ui://HuluUi/club_icon0{0}", data.LogoId);
        nameTxt.text = data.Name;
        master.text = data.NickName;
        grade.text = data.LevelId.ToString();
        // Members are shown as current over maximum, for example "12/30".
        num.text = string.Format("{0}/{1}", data.MembersNum, data.MembersMaxNum);
        desc.text = data.Description;
    }

    //申请加入该公会：参数为用户ID、公会ID、0（非快速加入）
    private void join()
    {
        Singleton<HttpHelper>.Instance.requestJoinGuild<string>("InterfaceQpApi/Society/SocietyJoinApply.aspx", joinHttp,
            new string[] { MainUI.LoginMsg.dwUserID.ToString(), info.ID.ToString(), "0" });
    }

    private void joinHttp(HttpConvert http)
    {
        // Code 0 marks the player as in a guild and opens GuildPanel. The server's message is
        // shown whatever the code.
        if (http.code == 0)
        {
            MainUI.Instance.isJoinGuild = true;
            UIManager.Instance.ShowUIForms("GuildPanel");
        }
        TipsBox.Instance.ShowTipsBox(http.msg);
    }
}
