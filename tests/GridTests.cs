/*
 * Drives the panda grid through the Play helpers, which relaunch the game on saved values, type
 * commands, and read screen text and PlayerPrefs. Saved keys "1" to "12" hold the panda level of
 * each grid cell, and "Exile" keys hold the exile slots, with 0 meaning empty. Each test starts
 * from NewGame's fresh save folder and uses wait commands to advance game time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GridTests
{
    const string Cell = "Main/PandaGroup/{0}/CircleDemo(Clone)";
    /// <summary>
    /// Picks the exile path for slots whose name starts with "Exile" and the grid path otherwise,
    /// so Badge("5") reads Main/PandaGroup/5/CircleDemo(Clone)/Badge/Text.
    /// </summary>
    static string Badge(string slot) => Shown(string.Format(slot.StartsWith("Exile") ? "Main/Exile/{0}/CircleDemo(Clone)" : Cell, slot) + "/Badge/Text");

    [Fact]
    public void BuyingPlacesAPandaInTheFirstEmptyCellAndDrawsTheNextLevel()
    {
        // Cell 1 already holds a level 3 panda, so the first empty cell is 2.
        NewGame(("1", 3), ("level", 9));
        Run("wait 2");
        int before = Pref("GrowthValue");
        Run("click AddBtn");
        Assert.Equal(1, Pref("2"));
        Assert.Equal("1", Badge("2"));
        // The Lv 1 price is 100, but income from the level 3 panda keeps arriving, so the net drop
        // may be anywhere from 46 (100 - 3 * 18) to 100.
        Assert.InRange(before - Pref("GrowthValue"), 100 - 3 * 18, 100);
        int next = Pref("NextAdd");
        Assert.InRange(next, 1, 5);
        Assert.Equal("Lv " + next, Shown("Main/AddBtn/Lv_txt"));
        // The price grows with the square of the drawn level, so next = 3 must show 需要成长值900.
        Assert.Equal("需要成长值" + 100 * next * next, Shown("Main/AddBtn/Price_txt"));
    }

    [Fact]
    public void BuyingTellsWhenGrowthValueIsShortOrTheGridIsFull()
    {
        // A balance of 50 is below the Lv 1 price of 100.
        NewGame(("GrowthValue", 50));
        Assert.Contains("sound: NOTENOUGH", Run("click AddBtn"));
        Assert.Equal(0, Pref("1"));
        Assert.Equal("成长值不够，请等待收益！", Shown("TipsPanle/Text"));
        Run("wait 4");
        Assert.Null(Shown("TipsPanle/Text"));

        // Fills all 12 cells with level 1 pandas, so there is nowhere to place a new one.
        NewGame(Enumerable.Range(1, 12).Select(i => (i.ToString(), 1)).ToArray());
        Run("click AddBtn");
        Assert.Equal("当前格子已满，请回收或者合成！", Shown("TipsPanle/Text"));
    }

    [Fact]
    public void GridPandasEarnGrowthValueEachSecondWithAFloatingText()
    {
        // A single level 2 panda yields 8 per second.
        NewGame(("1", 2));
        Assert.Equal("当前总收益: 8 /秒", Shown("Main/CurrentGet"));
        int before = Pref("GrowthValue");
        string earned = null;
        // Polls up to ten zero-length waits until the floating text appears above cell 1.
        for (int i = 0; i < 10 && earned == null; i++)
        {
            Run("wait 0");
            earned = Shown(string.Format(Cell, 1) + "/Earn");
        }
        Assert.Matches(@"^\+[1-9][0-9]*$", earned);
        // Each floating amount is a whole multiple of the 8-per-second rate.
        Assert.Equal(0, int.Parse(earned) % 8);
        Run("wait 10");
        // Ten seconds at 8 per second give at least 80; the upper bound of 176 leaves room for
        // extra payouts.
        Assert.InRange(Pref("GrowthValue") - before, 8 * 10, 8 * 22);
        // the next text rises 70 from its spot above the panda, and is back there once hidden
        var earn = GameObject.Find("PandaGroup").transform.Find("1").GetChild(0).Find("Earn").gameObject;
        while (earn.activeSelf) Engine.Frame();
        while (!earn.activeSelf) Engine.Frame();
        // One second after it reappears, the text is expected at its full rise, 130.
        Host.Wait(1);
        Assert.Equal(60 + 70, earn.transform.localPosition.y);
        while (earn.activeSelf) Engine.Frame();
        Host.Wait(0.1f);
        Assert.Equal(60, earn.transform.localPosition.y);
    }

    [Fact]
    public void ExilePandasBringLuckChargesOfTheirOwnLevelEvery30Seconds()
    {
        NewGame(("Exile1", 50));
        int before = Pref("GoodLuckCharm");
        Run("wait 29");
        // With one level 50 exile panda, 29 seconds must add between 250 and 500 luck charms.
        Assert.InRange(Pref("GoodLuckCharm") - before, 250, 500);
    }

    [Fact]
    public void DraggingMovesSwapsExilesOrPutsThePandaBack()
    {
        NewGame(("1", 1), ("2", 2));
        Run("wait 1");
        // Dropping onto an empty cell moves the panda there and empties its old cell.
        Run("drag 1 5");
        Assert.Equal((0, 1), (Pref("1"), Pref("5")));
        Assert.Equal("1", Badge("5"));
        // Dropping onto an occupied cell swaps the two levels.
        Run("drag 5 2");
        Assert.Equal((2, 1), (Pref("5"), Pref("2")));
        Assert.Equal("2", Badge("5"));
        Run("drag 2 Exile3");
        Assert.Equal((0, 1), (Pref("2"), Pref("Exile3")));
        Assert.Equal("1", Badge("Exile3"));
        // Only the level 2 panda left in the grid counts toward income; the exile slot adds
        // nothing per second.
        Assert.Equal("当前总收益: 8 /秒", Shown("Main/CurrentGet"));
        // an occupied slot turns its collider off within 0.3 s: a panda let go over the edge of a
        // slot filled just now (120 wide), clear of the panda in it (80 wide, scaled up to 1.3),
        // swaps with that panda
        var slot = GameObject.Find("Exile3");
        // Moves the exile panda out to cell 1 and waits until the emptied slot's collider is on
        // again, then moves it back so the slot is freshly filled.
        Host.Hold("Exile3", "1");
        Host.Release();
        while (!slot.GetComponent<BoxCollider2D>().enabled) Engine.Frame();
        Host.Hold("1", "Exile3");
        Host.Release();
        var panda = GameObject.Find("PandaGroup").transform.Find("5").GetChild(0).gameObject;
        Host.Hold("5", "Exile3");
        // The offset of 58 stays inside the slot's half-width of 60 and lies past the panda's
        // scaled half-width of 40 times its scale.
        Engine.Drag(panda, slot.transform.position + new Vector3(58 + 40 * panda.transform.localScale.x, 0, 0));
        // Releases after 0.05 s, well inside the 0.3 s before the collider turns off.
        Host.Wait(0.05f);
        Host.Release();
        Assert.Equal((1, 2), (Pref("5"), Pref("Exile3")));
        Run("drag Exile3 5");
        // The Setting button is no slot, so the panda keeps its level and snaps back to its cell's
        // centre.
        Run("drag 5 Setting");
        Assert.Equal(2, Pref("5"));
        Assert.Equal(Vector3.zero, GameObject.Find("PandaGroup").transform.Find("5").GetChild(0).localPosition);
    }

    [Fact]
    public void MergingTwoPandasOfOneLevelPaysLuckCharmsAndRaisesTheLevel()
    {
        NewGame(("1", 1), ("2", 1), ("3", 1), ("4", 1));
        Run("wait 1");
        // Two level 1 pandas reach level 2 for the first time, which plays COMBINENEW, costs 40 of
        // the 500 charms, and opens the level-up panel.
        Assert.Contains("sound: COMBINENEW", Run("drag 2 1"));
        Assert.Equal((2, 0, 2), (Pref("1"), Pref("2"), Pref("level")));
        Assert.Equal(500 - 40, Pref("GoodLuckCharm"));
        Assert.Equal("2", Badge("1"));
        Assert.Equal("熊猫2号", Shown("LevelUpPanle/LevelUp/Player/Name"));
        Run("click OK");

        // The trailing newline rules out COMBINENEW, because level 2 has already been reached and
        // no panel opens.
        Assert.Contains("sound: COMBINE\n", Run("drag 4 3"));
        Assert.Null(Shown("LevelUpPanle/LevelUp/Player/Name"));

        // Ten charms are too few for the next merge, so both level 2 pandas must stay as they
        // were.
        PlayerPrefs.SetInt("GoodLuckCharm", 10);
        Assert.Contains("sound: NOTENOUGH", Run("drag 3 1"));
        Assert.Equal((2, 2), (Pref("3"), Pref("1")));
        Assert.Equal("幸运符不足!", Shown("TipsPanle/Text"));
    }

    [Fact]
    public void RecyclingTheLastPandaPaysHalfItsRebackEnergyAndClearsTheIncome()
    {
        NewGame(("3", 2));
        Run("wait 1");
        // While the panda is held over ReBack, the button shows its level and a value of 200, and
        // the buy button's level text is hidden.
        Host.Hold("3", "ReBack");
        Assert.Equal("Lv 2", Shown("Main/ReBack/Lv_txt"));
        Assert.Equal(" 回收可获得200", Shown("Main/ReBack/Value_txt"));
        Assert.Null(Shown("Main/AddBtn/Lv_txt"));
        int before = Pref("GrowthValue");
        Host.Release();
        Assert.Equal(before + 200, Pref("GrowthValue"));
        var effect = GameObject.Find("EffectRecycling").transform;
        // Right after release, the recycle effect holds 51 children; one game tick later only 1 is
        // left.
        Assert.Equal(51, effect.childCount);
        Run("wait 0");
        Assert.Equal(0, Pref("3"));
        Assert.Equal("当前总收益: 0 /秒", Shown("Main/CurrentGet"));
        // With the grid empty, income falls to 0 and the next buy is back at Lv 1.
        Assert.Equal("Lv 1", Shown("Main/AddBtn/Lv_txt"));
        Assert.Equal(1, effect.childCount);
    }

    [Fact]
    public void TheLevelUpPanelShowsTheNewPandaAndSharesTheScreenshot()
    {
        NewGame(("1", 1), ("2", 1), ("3", 2));
        Run("wait 1");
        // Merging the two level 1 pandas yields level 2, whose sprite the panel shows.
        Run("drag 2 1");
        Assert.Equal("level2", GameObject.Find("Player").GetComponent<Image>().sprite.name);
        Run("click OK");
        Assert.Null(GameObject.Find("LevelUpPanle"));

        // Merging the new level 2 panda with the saved one in cell 3 reaches level 3.
        Run("drag 3 1");
        Assert.Equal("熊猫3号", Shown("LevelUpPanle/LevelUp/Player/Name"));
        string shared = Run("click Share");
        Assert.Contains("share to WeChat: ", shared);
        Assert.Contains(Application.persistentDataPath + "/screen.png", shared);
        Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/screen.png"));
        Assert.Null(GameObject.Find("LevelUpPanle"));
    }

    [Fact]
    public void APandasSpeechBubbleShowsAHintForThreeSeconds()
    {
        NewGame(("1", 1));
        // The bubble appears within 8 seconds and is gone 2 seconds later.
        Run("wait 8");
        Assert.False(string.IsNullOrEmpty(Shown(string.Format(Cell, 1) + "/Bubble/Text")));
        Run("wait 2");
        Assert.Null(Shown(string.Format(Cell, 1) + "/Bubble/Text"));
    }

    [Fact]
    public void ValuesAreShownInKWAndM()
    {
        NewGame();
        // Values are cut rather than rounded, so 9999 becomes 9.9K; W marks ten thousands, so
        // 50000 becomes 5.0W.
        foreach (var (value, text) in new[] { (999, "999"), (9999, "9.9K"), (50000, "5.0W"), (2500000, "2.5M") })
        {
            PlayerPrefs.SetInt("GrowthValue", value);
            Run("wait 0");
            Assert.Equal(text, Shown("Main/GrowthValue"));
        }
    }
}
