/*
 * These tests play the game through Play's helpers. NewGame starts a fresh save folder and can
 * relaunch on given saved ints, Run sends a typed command and returns what it printed, Shown reads
 * one screen line by path, and Pref reads a saved int. Random outcomes are fixed by seeding
 * Unity's generator before the command that draws. Save keys "1" to "12" hold grid slots, "Exile1"
 * an exile slot, and "level" and "Offline" hold the other saved values.
 */
using System;
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class AroundTests
{
    // Makes the hourly reward's next draw fall between low and high.
    static void NextDraw(float low, float high)
    {
        // Seeds are tried from 0 upward until the first Range(0, 1) drawn after seeding lies
        // strictly between low and high.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            float draw = UnityEngine.Random.Range(0f, 1f);
            // The generator is seeded again because the test's own draw moved it on. Without this,
            // the game would get the seed's second value instead of the checked one.
            if (draw > low && draw < high) { UnityEngine.Random.InitState(seed); return; }
        }
    }

    /// <summary>
    /// Seconds from the epoch instant below to now, both on the local clock. Used as the saved
    /// "Offline" stamp, so Now - 3600 means the game was left an hour ago.
    /// </summary>
    static int Now => (int)(DateTime.Now - new DateTime(1970, 1, 1, 8, 0, 0)).TotalSeconds;

    [Fact]
    public void TheHourlyRewardGivesLuckCharmsGrowthValueOrAPandaOnceAnHour()
    {
        // Three rounds, one per draw band: (0.05, 0.35) gives luck charms, (0.45, 0.75) gives
        // growth value and (0.85, 0.95) gives a panda.
        NewGame();
        NextDraw(0.05f, 0.35f);
        Assert.Contains("sound: OCLOCK", Run("click HourReward"));
        // A new game holds 500 charms, so the rest is the reward.
        int charms = Pref("GoodLuckCharm") - 500;
        Assert.InRange(charms, 50, 100);
        Assert.Equal(charms.ToString(), Shown("PlayFunsPanle/LevelUp/Value_txt"));
        Assert.Equal("GoodLuckCharm", GameObject.Find("Value_txt").transform.Find("Image").GetComponent<Image>().sprite.name);
        Assert.Null(Shown("Main/HourReward/Text"));
        Assert.Equal("整点再来", Shown("Main/PlayFuns/Text"));
        Run("click PlayFunsPanle");
        Assert.Null(Shown("PlayFunsPanle/LevelUp/Value_txt"));
        // Once claimed, the reward stays closed for the rest of the hour.
        Assert.Contains("cannot click", Run("click HourReward"));

        NewGame();
        NextDraw(0.45f, 0.75f);
        Run("click HourReward");
        // A new game starts at 5000 growth, so 5100 means a reward of 100.
        Assert.Equal((5100, "100"), (Pref("GrowthValue"), Shown("PlayFunsPanle/LevelUp/Value_txt")));

        NewGame(("level", 4));
        NextDraw(0.85f, 0.95f);
        Run("click HourReward");
        // With "level" 4, the panda reward lands in slot 1 at level 4.
        Assert.Equal(4, Pref("1"));
        Assert.Equal("熊猫4号", Shown("PlayFunsPanle/LevelUp/Bear_img/Bear_txt"));
    }

    [Fact]
    public void WithTheGridFullTheHourlyPandaTurnsIntoGrowthValue()
    {
        // Filling slots 1 to 12 leaves no free cell for the panda.
        NewGame(Enumerable.Range(1, 12).Select(i => (i.ToString(), 1)).Append(("level", 2)).ToArray());
        int before = Pref("GrowthValue");
        NextDraw(0.85f, 0.95f);
        Run("click HourReward");
        Assert.Equal("Lv2 熊熊 400", Shown("PlayFunsPanle/LevelUp/Full_txt"));
        // The 400 from the converted Lv2 panda, with up to 48 more allowed for value earned while
        // the test runs.
        Assert.InRange(Pref("GrowthValue") - before, 400, 400 + 24 * 2);
    }

    [Fact]
    public void OfflineEarningsAreShownAndAddedForUpToTwoHours()
    {
        // A level-2 panda in slot 1 and a level-3 exile, left 3600 seconds ago. Earnings are
        // computed and shown at launch.
        NewGame(("1", 2), ("Exile1", 3), ("Offline", Now - 3600));
        int growth = int.Parse(Shown("UnLinePanle/GV"));
        // 8 a second over an hour is 28800. The upper bound allows two extra seconds of clock
        // drift.
        Assert.InRange(growth, 8 * 3600, 8 * 3602);
        // Charms are already added at launch, before the panel is dismissed.
        Assert.Equal(500 + int.Parse(Shown("UnLinePanle/HV")), Pref("GoodLuckCharm"));
        Run("click UnLinePanle");
        Assert.Null(Shown("UnLinePanle/GV"));

        NewGame(("1", 2), ("Offline", Now - 3 * 3600));
        // Three hours away, but 57600 is 8 × 7200, so only two hours count.
        Assert.Equal("57600", Shown("UnLinePanle/GV"));
        Assert.InRange(Pref("GrowthValue"), 5000 + 57600, 5000 + 57600 + 8 * 3);

        // the exile row's charms, drawn with a 4 in 10 chance, count two hours too
        int seed = 0;
        // Up to 20 seeds are tried until one gives the exile its charm draw.
        do
        {
            UnityEngine.Random.InitState(seed++);
            NewGame(("Exile1", 3), ("Offline", Now - 3 * 3600));
        } while (Shown("UnLinePanle/HV") == null && seed < 20);
        // The bounds are 15 × 24 = 360 and 30 × 24 = 720.
        Assert.InRange(int.Parse(Shown("UnLinePanle/HV")), 15 * 24, 30 * 24);
    }

    [Fact]
    public void PandasAndValuesComeBackAtTheNextLaunch()
    {
        NewGame(("level", 8));
        Run("click AddBtn");
        Run("click AddBtn");
        Run("wait 1");
        // The panda in slot 2 is moved into the exile row, so slot 2 must come back empty.
        Run("drag 2 Exile1");
        var before = new[] { "Main/Level", "Main/Bomboo", "Main/GrowthValue", "Main/AddBtn/Lv_txt", "Main/AddBtn/Price_txt", "Main/PandaGroup/1/CircleDemo(Clone)/Badge/Text", "Main/Exile/Exile1/CircleDemo(Clone)/Badge/Text" }
            .Select(path => (path, Shown(path))).ToArray();
        Run("quit");
        // The quit command must end the host before it can be launched again on the same save.
        Assert.True(Host.Done);
        Host.Launch();
        foreach (var (path, text) in before) Assert.Equal(text, Shown(path));
        Assert.Equal(0, GameObject.Find("PandaGroup").transform.Find("2").childCount);
    }

    [Fact]
    public void TheIllustrationsShowEachUnlockedLevel()
    {
        NewGame(("level", 3));
        var card = GameObject.Find("PandeCard").transform;
        var home = card.position;
        Assert.Contains("sound: OPENILLUSTRATION", Run("click IllustrationsBtn"));
        var entries = Host.Show().Where(l => l.StartsWith("Main/Illustrations/Content/")).ToList();
        // Level 3 unlocks exactly three entries. The text after ": " is compared, in order.
        Assert.Equal(new[] { "1阶 熊猫1号", "2阶 熊猫2号", "3阶 熊猫3号" }, entries.Select(l => l.Split(": ")[1]));
        // The panda card moves away while the illustrations are open and returns on close.
        Assert.NotEqual(home, card.position);
        Run("click Close");
        Assert.DoesNotContain(Host.Show(), l => l.StartsWith("Main/Illustrations/"));
        Assert.Equal(home, card.position);
    }

    [Fact]
    public void SettingsOpenTheirPanelsAndSwitchTheSound()
    {
        NewGame();
        Run("click Setting");
        Assert.Equal("设置", Shown("SetUpPanel/TitleTips"));
        // While the settings panel is open, its button is blocked.
        Assert.Contains("cannot click Setting", Run("click Setting"));
        Run("click ExampleBtn");
        Assert.NotNull(Shown("SetUpPanel/ExamplePanel/ExampleTips"));
        Run("click CloseexBtn");
        Assert.Null(Shown("SetUpPanel/ExamplePanel/ExampleTips"));
        Run("click AboutBtn");
        Assert.NotNull(Shown("SetUpPanel/AboutPanel/Text"));
        Assert.Equal("点击屏幕返回", Shown("TipsPanle/Text"));
        Run("click CloseabBtn");
        Assert.Null(Shown("SetUpPanel/AboutPanel/Text"));

        Run("click EffecTips");
        Assert.Equal("音效: 关", Shown("SetUpPanel/EffecTips/EffectOffBtn/Text"));
        // With effects off, no sound line is printed and the rain's audio sources are disabled.
        Assert.DoesNotContain("sound:", Run("click AddBtn"));
        Assert.All(GameObject.Find("RainPrefab2D").GetComponents<AudioSource>(), s => Assert.False(s.enabled));
        Run("click EffecTips");
        Assert.Contains("sound: BUTTON", Run("click AddBtn"));
        Assert.All(GameObject.Find("RainPrefab2D").GetComponents<AudioSource>(), s => Assert.True(s.enabled));

        Run("click Closesetbtn");
        Assert.Null(Shown("SetUpPanel/TitleTips"));
        Assert.DoesNotContain("cannot", Run("click Setting"));
        Run("click ExitBtn");
        Assert.True(Host.Done);
        Host.Launch();
        // After leaving by ExitBtn and relaunching, slot 2 still shows the saved badge.
        Assert.Equal("1", Shown("Main/PandaGroup/2/CircleDemo(Clone)/Badge/Text"));
    }

    [Fact]
    public void TheBackKeyOpensAndClosesTheSettings()
    {
        NewGame();
        Run("key B");
        Assert.Equal("设置", Shown("SetUpPanel/TitleTips"));
        Run("key Escape");
        Assert.Null(Shown("SetUpPanel/TitleTips"));
    }

    [Fact]
    public void RainComesAndGoesWhileTheSceneryMoves()
    {
        NewGame();
        Transform Of(string name) => GameObject.Find(name).transform;
        var cloud = Of("Cloud1").localPosition;
        var fish = Of("Fish").localPosition;
        var reward = Of("HourReward").localPosition;
        var icon = Of("Setting").right;
        Run("wait 1");
        // After one second of play, the background fade, clouds, fish, reward button and settings
        // icon have all moved or changed.
        Assert.True(Of("BackgroundFade").GetComponent<Image>().color.a < 1);
        Assert.NotEqual(cloud, Of("Cloud1").localPosition);
        Assert.NotEqual(fish, Of("Fish").localPosition);
        Assert.NotEqual(reward, Of("HourReward").localPosition);
        Assert.NotEqual(icon, Of("Setting").right);
        Assert.Contains(new[] { 1, 2, 3 }, i => Of("Star" + i).GetComponent<Image>().color.a < 1);
        // The last screen line is a timing readout that must report 60 fps.
        Assert.Matches(@"^GUI: [0-9.]+ ms \(60 fps\)$", Host.Show().Last());

        var rain = Of("RainPrefab2D").GetComponent<RainScript2D>();
        string heard = "";
        float most = 0;
        bool rippled = false;
        // Waits one second at a time, for at most 300, until the rain has peaked above 0.9 and
        // died back to zero.
        for (int i = 0; i < 300 && (most < 0.9f || rain.RainIntensity > 0); i++)
        {
            heard += Run("wait 1");
            most = Math.Max(most, rain.RainIntensity);
            var ripples = GameObject.Find("RainWaterRipples");
            // Ripples count only when the ripple object exists with its 100 children and at least
            // one of them has grown.
            rippled |= ripples != null && ripples.transform.childCount == 100 && Enumerable.Range(0, 100).Any(r => ripples.transform.GetChild(r).localScale.x > 0);
        }
        Assert.True(most > 0.9f);
        Assert.True(rippled);
        Assert.Contains("sound: Rain", heard);
        Assert.True(rain.RainIntensity <= 0);
        // When the rain has stopped, the ripple object is removed.
        Assert.Null(GameObject.Find("RainWaterRipples"));
    }

    [Fact]
    public void EachActionPlaysItsClip()
    {
        NewGame();
        Assert.Contains("sound: BUTTON", Run("click AddBtn"));
        // Nine seconds of waiting plays the ONLINE clip.
        Assert.Contains("sound: ONLINE", Run("wait 9"));
        // Dragging slot 1 onto ReBack plays OCLOCK.
        Assert.Contains("sound: OCLOCK", Run("drag 1 ReBack"));
        Assert.Contains("sound: OPENILLUSTRATION", Run("click IllustrationsBtn"));
    }
}
