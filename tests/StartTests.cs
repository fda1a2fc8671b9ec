/*
 * Checks the game's start: which forms it showed and in what order, the loading text, and that the
 * login form takes typed input. It also checks that an empty account queues no lobby login and
 * shows the form's hint instead.
 */
using FairyGUI;
using Xunit;
using static TestGame;

public class StartTests
{
    public StartTests()
    {
        Reset();
    }

    [Fact]
    public void MainShowsLoadingThenTheLoginFormThatTakesInput()
    {
        Assert.Equal(new[] { "LoadingUI", "MainLogin" }, StartForms);
        Assert.Equal(Msg(98), LoadingUI.Instance.contentPane.GetChild("text").text);

        UIManager.Instance.ShowUIForms("MainLogin");
        Player.Type("MainLogin/MainLogin/account", "tester");
        Assert.Contains("\"tester\"", Player.Screen());
    }

    [Fact]
    public void AnEmptyAccountIsRefusedWithTheLoginFormsHint()
    {
        // The queue is cleared first, so the empty check sees only what this click queued.
        Network.plazaProtoQueue.Clear();
        UIManager.Instance.ShowUIForms("MainLogin");
        Player.Type("MainLogin/MainLogin/account", string.Empty);
        Player.Click("MainLogin/MainLogin/login");

        Assert.Empty(Network.plazaProtoQueue);
        Assert.Equal(Msg(1001), Text("TipsBox/TipsBox/tips"));
    }
}
