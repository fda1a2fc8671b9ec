/*
 * A popup settings panel, created once through a lazy singleton, lets the player turn music and
 * sound effects on or off and switch account. OnInit builds the panel and wires the handlers, and
 * OnShow sets each toggle from its PlayerPrefs key, where a stored 0 means selected (off). A click
 * on a toggle writes the new state back, saves it, and starts or stops the background music, or
 * enables or disables UI sound. The account button is shown only when the channel allows it, and
 * it logs out and returns to login only after the player confirms.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 游戏设置
/// </summary>
public class GameSet : BaseUIForm {
    private static GameSet mInstance = null;
    private GButton musicVolume;
    private GButton effect;
    private GButton change;
    /// <summary>
    /// Creates the form on first access and sets it to popup mode once, so every caller shares the
    /// same instance.
    /// </summary>
    public static GameSet Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameSet();
                mInstance.FormMode = UIFormMode.Popup;
            }
            return mInstance;
        }
    }

    protected override void OnInit()
    {
        this.contentPane = UIPackage.CreateObject("SetPackage", "Setting").asCom;
        UIUtility.Instance.SetUISize(this.contentPane);
        GComponent component = this.contentPane.GetChild("Content").asCom;
        this.musicVolume = component.GetChild("musicVolume").asButton;
        this.effect = component.GetChild("effectVoulume").asButton;
        this.change = component.GetChild("change").asButton;
        var closeButton = component.GetChild("frame").asCom.GetChild("closeButton");
        closeButton.onClick.Set(close);
        this.musicVolume.onChanged.Set(this.musicVolumeClick);
        this.effect.onChanged.Set(this.effectVolumeClick);
        this.change.onClick.Set(this.quitClick);
        // Visibility is fixed when the panel is built, so a later change in the channel's answer
        // is not picked up until OnInit runs again.
        this.change.visible = ChannelAbstractFactory.channel.OpenSwitchAccount();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // A missing key leaves the toggle unselected, so a first run starts with music on; only a
        // stored 0 shows it as off.
        this.musicVolume.selected = (PlayerPrefs.HasKey("BGM") && PlayerPrefs.GetInt("BGM") == 0);
        this.effect.selected = (PlayerPrefs.HasKey("SoundEffect") && PlayerPrefs.GetInt("SoundEffect") == 0);
    }
    /// <summary>
    /// 播放音乐按钮点击事件
    /// </summary>
    private void musicVolumeClick()
    {
        // The selected state means muted: unselected stores 1 and plays music, selected stores 0
        // and stops it.
        bool bgm = this.musicVolume.selected == false;
        PlayerPrefs.SetInt("BGM", this.musicVolume.selected ? 0 : 1);
        // Saves at once so the choice survives a crash or forced quit before Unity's normal save
        // on exit.
        PlayerPrefs.Save();
        if (bgm)
        {
            AudioManager.Instance.Play(string.Empty, false);
        }
        else
        {
            AudioManager.Instance.Stop();
        }
    }
    /// <summary>
    /// 播放音效按钮的点击事件
    /// </summary>
    private void effectVolumeClick()
    {
        // The local keeps the name bgm but holds the sound-effect state, with the same rule that
        // selected means off.
        bool bgm = this.effect.selected == false;
        PlayerPrefs.SetInt("SoundEffect", this.effect.selected ? 0 : 1);
        PlayerPrefs.Save();
        if (bgm)
        {
            GRoot.inst.EnableSound();
        }
        else
        {
            GRoot.inst.DisableSound();
        }
    }
    /// <summary>
    /// 切换账号按钮的点击事件
    /// </summary>
    /// <param name="context"></param>
    private void quitClick(EventContext context)
    {
        TipsBox.Instance.ShowTwoBtnTipsPanel(LoadTables.GetInstance().GetValue<Game_StringTable>((int)Game_String_ID.ChangeAccount).msg, string.Empty, string.Empty, string.Empty,
            () =>
            {
                // This runs only inside the callback passed to the tips panel, so nothing is
                // logged out unless that callback fires.
                ChannelAbstractFactory.channel.Logout();
                Main.ConfirmGotoMainLogin();
            });
    }

    protected override void OnHide()
    {
        UIManager.Instance.RemoveUIForm("GameSet");
    }
    private void close()
    {
        UIManager.Instance.CloseOrReturnUIForms("GameSet");
    }
}
