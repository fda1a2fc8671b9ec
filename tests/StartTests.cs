using FairyGUI;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainShowsLoadingThenTheLoginFormThatTakesInput()
    {
        TestGame.Start();
        Player.Frames(10);

        Assert.True(UIManager.Instance.IsShowUIForm("MainLogin"));
        Assert.False(UIManager.Instance.IsShowUIForm("LoadingUI"));
        Player.Type("MainLogin/MainLogin/account", "tester");
        Assert.Contains("\"tester\"", Player.Screen());
    }

    [Fact]
    public void AnEmptyAccountIsRefusedWithTheLoginFormsHint()
    {
        TestGame.Start();
        UIManager.Instance.ShowUIForms("MainLogin");
        Player.Type("MainLogin/MainLogin/account", string.Empty);
        Player.Click("MainLogin/MainLogin/login");

        Assert.Empty(Network.plazaProtoQueue);
        Assert.Equal(LoadTables.GetInstance().GetValue<Game_StringTable>(1001).msg, ((GTextField)Player.Find("TipsBox/TipsBox/tips")).text);
    }
}
