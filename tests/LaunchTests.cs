/*
 * Launches a new game with nothing saved and checks the main screen's starting labels: level 1,
 * 5.0K growth value, 500 bamboo, no income, and a Lv 1 buy priced at 100.
 */
using Xunit;
using static Play;

public class LaunchTests
{
    [Fact]
    public void NewGameShowsTheMainScreen()
    {
        NewGame();
        string screen = Run("show");
        Assert.Contains("Main/Level: 1", screen);
        Assert.Contains("Main/GrowthValue: 5.0K", screen);
        Assert.Contains("Main/Bomboo: 500", screen);
        Assert.Contains("Main/CurrentGet: 当前总收益: 0 /秒", screen);
        Assert.Contains("Main/AddBtn/Lv_txt: Lv 1", screen);
        Assert.Contains("Main/AddBtn/Price_txt: 需要成长值100", screen);
        Assert.Contains("Main/HourReward/Text: 整点奖励", screen);
    }
}
