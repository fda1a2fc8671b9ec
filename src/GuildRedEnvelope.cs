/*
 * List cell for one guild red envelope. SetData chooses the coin and bag art by HbType and shows a
 * finished or claimed badge based on Status and Available. A click opens the envelope form.
 */
using FairyGUI;
using FairyGUI.Utils;

public class GuildRedEnvelope : GButton
{
    private GLoader coin;
    private GLoader bg;
    private GTextField num;
    private GTextField playerName;
    private GLoader receive;

    public override void ConstructFromXML(XML xml)
    {
        coin = GetChild("coin").asLoader;
        num = GetChild("num").asTextField;
        bg = GetChild("redbag").asLoader;
        playerName = GetChild("name").asTextField;
        receive = GetChild("receive").asLoader;
    }

    private int idx;
    private GuildRedEnvelopeInfo data;
    public void SetData(int idx, GuildRedEnvelopeInfo info)
    {
        this.idx = idx;
        this.data = info;

        coin.url = string.Format("ui://HuluUi/{0}", (info.HbType == 1) ? "icon_jinbi" : "icon_gold");
        bg.url = string.Format("ui://ClubPackage/{0}", (info.HbType == 1) ? "icon_redbag_jb" : "icon_redbag_yb");
        playerName.text = info.NickName;
        num.text = info.Money.ToString();
        // The badge shows when Status is 2 or Available is "N". Status 2 takes priority, so when
        // both are true the badge is icon_lingwan.
        receive.visible = info.Available == "N" || info.Status == 2;
        if (info.Status == 2)
        {
            receive.url = "ui://ClubPackage/icon_lingwan";
        }
        else if (info.Available == "N")
        {
            receive.url = "ui://ClubPackage/icon_lingqu";
        }
        // Set replaces the earlier handler, so a reused cell opens only its most recent envelope.
        onClick.Set(() =>
        {
            UIManager.Instance.ShowUIForms("OpenGuildRedEnvelope", info);
        });

       
    }

    public int Index
    {
        get { return idx; }
    }
}
