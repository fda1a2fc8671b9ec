/*
 * Full-screen guild hub that opens the shop, guild info, red envelope, activity, copy-select and
 * skill-learning forms. Each opening copies the red dot from the main UI's guild button and
 * requests the guild detail. The reply stores the guild in guildInfo and its ID in CgInfo, and can
 * then auto-click one button based on the type passed through SetData.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 公会界面
/// </summary>
public class GuildPanel : BaseUIForm
{
	private GButton returnBtn;
    private GButton store;
    private GButton about;
    private GButton redEnvelope;
    private GButton activity;
    private GButton candle;
    private GButton copy;

    /// <summary>
    /// 公会信息
    /// </summary>
    private GuildInfoData guildInfo;
    private static GuildPanel instance;

    /// <summary>
    /// Entry type set by SetData. Values 2, 3 and 4 auto-open the copy, skill and activity forms
    /// once the detail reply arrives; any other value opens nothing more.
    /// </summary>
    private int type = 0;

    #region 界面资源
    public static GuildPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuildPanel();
                instance.FormMode = UIFormMode.Normal;
            }
            return instance;
        }
    }
    protected override void OnInit()
    {
        base.OnInit();

        contentPane = UIPackage.CreateObject("ClubPackage", "GuildPanel").asCom;
        UIUtility.Instance.SetUISize(contentPane);

        returnBtn = contentPane.GetChild("return").asButton;
        store = contentPane.GetChild("shop").asButton;
        about = contentPane.GetChild("msg").asButton;
        redEnvelope = contentPane.GetChild("redEnvelope").asButton;
        activity = contentPane.GetChild("activity").asButton;
        candle = contentPane.GetChild("club_jn").asButton;
		copy = contentPane.GetChild ("club_copy").asButton;
        // The red-envelope button starts hidden.
        redEnvelope.visible = false;

        //返回主页按钮事件
        returnBtn.onClick.Set(close);

        //打开商店按钮事件
        store.onClick.Set(() =>
        {
            UIManager.Instance.ShowUIForms("Shop", 3);
        });

        //公会信息按钮事件
        about.onClick.Set(() =>
        {
            // Passes the cached guild detail to the opened form.
            UIManager.Instance.ShowUIForms("GuildMessage", guildInfo);
        });

        //公会红包按钮事件
        redEnvelope.onClick.Set(() =>
        {
            UIManager.Instance.ShowUIForms("GuildRedEnvelopes", guildInfo);
        });

        //公会活动按钮事件
        activity.onClick.Set(() =>
        {
            UIManager.Instance.ShowUIForms("gvg_honour");
        });

		copy.onClick.Set(()=>
		{
			UIManager.Instance.ShowUIForms("GuildCopySelect");
		});

        //公会技能按钮事件
        candle.onClick.Set(() =>
        {
            UIManager.Instance.ShowUIForms("GuildSkillUI", GuildSkillOpeType.LEARNING);
        });

        UIUtility.Instance.PlayEffect("Prefabs_Effect/ui_gonghui_feihe", contentPane.GetChild("effect").asGraph, new Vector3(0, 0, 1000), new Vector3(63, 63, 63), new Vector3(0, 0, 0), false, true);
    }

    /// <summary>
    /// The first argument is cast directly, so it must be a boxed int. With no arguments, type
    /// resets to 0 so that an earlier entry type is not reused.
    /// </summary>
    public override void SetData(params object[] arvgs)
    {
        base.SetData(arvgs);
        if (arvgs.Length > 0)
        {
            type = (int)arvgs[0];
        }
        else
        {
            type = 0;
        }
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // At each opening, the hub's red dot takes on the current visibility of the red dot on the
        // main UI's guild button.
        contentPane.GetChild("red").visible = MainUI.Instance.guildBtn.GetChild("red").visible;

        HttpHelper.Instance.requestUIDTime<GuildInfoData>("InterfaceQpApi/Society/SocietyDetailInfo.aspx", GuildInfoSucceed, MainUI.LoginMsg.dwUserID.ToString());
    }

    private void GuildInfoSucceed(HttpConvert a)
    {
        // The 103013 reply carries no guild data, so its ID is copied into CgInfo only after that
        // check.
        guildInfo = a.data as GuildInfoData;

        if (a.code == 103013) //您不再此公会，请选择加入相关公会或自行建立
        {
            UIManager.Instance.CleanUIForms();
            UIManager.Instance.ShowUIForms("MainUI");
            TipsBox.Instance.ShowTipsBox(LoadTables.GetInstance().GetValue<Game_StringTable>(70).msg);
            return;
        }
        CgInfo.ID = guildInfo.ID;

        // Simulates a click so the matching sub-form opens as if the player had tapped the button;
        // for example, type 3 opens skill learning.
        if (type == 2)
        {
            UIUtility.Instance.ClickButton(copy);
        }
        else if (type == 3)
        {
            UIUtility.Instance.ClickButton(candle);
        }
        else if (type == 4)
        {
            UIUtility.Instance.ClickButton(activity);
        }
    }
    #endregion

    protected override void OnFormHidden()
    {
        UIManager.Instance.RemoveUIForm("GuildPanel");
    }

    /// <summary>
    /// Return clears every form and shows the main UI rather than going back one step.
    /// </summary>
    private void close()
    {
        UIManager.Instance.CleanUIForms();
        UIManager.Instance.ShowUIForms("MainUI");
    }
}
