/*
 * Plays the Unity editor's part for this game: no scene file is written, so the scene objects and
 * prefabs that the scripts look up are built here in code, with their components, tags, collider
 * sizes, wired fields and starting states.
 */
using System;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the prefab templates first, then every scene object parented under its root, and links
/// the components to each other only at the end of Build, once all the objects they point at exist.
/// </summary>
static class Scene
{
    /// <summary>
    /// Makes one object. When a parent is given it becomes a child of it, and x and y are offsets
    /// from that parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        // This runs after SetParent, which keeps the world position. So x and y end up relative to
        // the parent rather than being shifted again by it.
        g.transform.localPosition = new Vector3(x, y, 0);
        // A new object starts active, so only active = false changes anything here; a true value
        // returns at once in SetActive.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Adds a child with a Text component. Host.Show lists it only while its text is not empty.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        var label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Adds an Image and a Button. With a null text no "Text" child is made, as for the Setting and
    /// EffecTips buttons.
    /// </summary>
    static Button Button(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        var g = Make(name, parent, x, y);
        g.AddComponent<Image>();
        if (text != null) Label("Text", g, text);
        return g.AddComponent<Button>();
    }

    /// <summary>
    /// Tags the object and gives it a box collider sized in pixels. BoxCollider2D scales the size
    /// by lossyScale and halves it, so a 120 by 120 box at scale 1 reaches 60 each way from the
    /// centre.
    /// </summary>
    static void Box(GameObject g, float width, float height, string tag)
    {
        g.tag = tag;
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    /// <summary>
    /// Inactive and scaled to zero, so Host.Show skips the object on both counts until a script
    /// both activates it and gives it a scale.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        var g = Make(name, parent, 0, 0, false);
        g.transform.localScale = Vector3.zero;
        g.AddComponent<Image>();
        return g;
    }

    /// <summary>
    /// Templates that the scripts clone by name.
    /// </summary>
    static void Prefabs()
    {
        var cell = Engine.Prefab("PandaParent");
        cell.AddComponent<Content>();
        // A grid cell is tagged Finish with a 120 by 120 box. The panda's 80 by 100 box, tagged
        // Player, fits inside it.
        Box(cell, 120, 120, "Finish");
        foreach (var name in new[] { "seat", "goodLuckXing", "goodLuckYun", "goodLuckFu" }) Engine.Prefab(name).AddComponent<Image>();

        var panda = Engine.Prefab("CircleDemo");
        panda.AddComponent<Image>();
        Box(panda, 80, 100, "Player");
        panda.AddComponent<ManyPanda>();
        // Earn, Bubble and SyntheticEffects start inactive, so a fresh panda shows only its image
        // and its Badge with an empty label.
        var earn = Make("Earn", panda, 0, 60, false);
        earn.AddComponent<Text>();
        earn.AddComponent<TextMove>();
        var badge = Make("Badge", panda, -40, 50);
        badge.AddComponent<Image>();
        Label("Text", badge);
        var bubble = Make("Bubble", panda, 0, 90, false);
        bubble.AddComponent<Image>();
        // HiddleTips writes to the Text child of the bubble, not to a Text on its own object.
        bubble.AddComponent<HiddleTips>().tipstext = Label("Text", bubble);
        Make("SyntheticEffects", panda, 0, 0, false).AddComponent<Image>();

        // An illustration entry: an image with its caption 60 units below it.
        var entry = Engine.Prefab("PandaIllustration");
        Make("Image", entry).AddComponent<Image>();
        Label("Text", entry, "", 0, -60);

        // The ripple starts at zero scale, so Host.Show treats it as unseen until something scales
        // it up.
        var ripple = Engine.Prefab("WaterRipple");
        ripple.transform.localScale = Vector3.zero;
        ripple.AddComponent<Image>();
        ripple.AddComponent<WaterRippleAnim>();
    }

    public static void Build()
    {
        Prefabs();

        // PandaDataRead wakes first: MainPanle.Awake reads the table that it loads.
        var offLine = Make("OffLine");
        var data = offLine.AddComponent<PandaDataRead>();
        data.dataText = Resources.Load<TextAsset>("Data");

        var sound = Make("AudioPlayContent");
        var audio = sound.AddComponent<AudioPlayContent>();
        audio.audioSource = sound.AddComponent<AudioSource>();
        audio.audioSourceBg = sound.AddComponent<AudioSource>();
        audio.audioClips = new List<AudioClip>();
        // One AudioClip per member of AudioPlayContent.AudioArray, in the order Enum.GetNames
        // returns them, each named after its member.
        foreach (var clip in Enum.GetNames(typeof(AudioPlayContent.AudioArray))) audio.audioClips.Add(new AudioClip { name = clip });

        var main = Make("Main");
        var mainPanle = main.AddComponent<MainPanle>();
        var back = main.AddComponent<BackManager>();

        var background = Make("Background", main);
        var backGround = background.AddComponent<BackGround>();
        backGround.self = background.AddComponent<Image>();
        backGround.child = Make("BackgroundFade", background).AddComponent<Image>();
        // Three background sprites, in the order Day, Dusk, Night.
        backGround.bgGroup = new List<Sprite> { new Sprite { name = "Day" }, new Sprite { name = "Dusk" }, new Sprite { name = "Night" } };
        // Cloud1 sits at y 460 with moveTime 40 and delay 0. Cloud2 sits at y 380 with moveTime 50
        // and delay 5. Both start at x -460 and have X set to 460.
        for (int i = 1; i <= 2; i++)
        {
            var cloud = Make("Cloud" + i, main, -460, 540 - 80 * i);
            cloud.AddComponent<Image>();
            var move = cloud.AddComponent<CloudMove>();
            move.X = 460;
            move.moveTime = 30 + 10 * i;
            move.delay = 5 * (i - 1);
        }
        var fish = Make("Fish", main, 0, -250);
        fish.AddComponent<Image>();
        fish.AddComponent<FishMove>();
        // Stars at x -200, 0 and 200, all at y 620.
        for (int i = 1; i <= 3; i++)
        {
            var star = Make("Star" + i, main, -400 + 200 * i, 620);
            star.AddComponent<Image>();
            star.AddComponent<StarsTwinkle>();
        }

        // The header row at y 580 holds the level, growth value, charm icon and bamboo count;
        // CurrentGet sits below it at 500.
        mainPanle.Level = Label("Level", main, "", -300, 580);
        var growthUp = Make("GrowthUp", main, -170, 580);
        growthUp.AddComponent<Image>().sprite = Resources.Load<Sprite>("NewRes/GrowthValue");
        mainPanle.GrowthValue_txt = Label("GrowthValue", main, "", -100, 580);
        Make("GoodLuckCharm", main, 30, 580).AddComponent<Image>().sprite = Resources.Load<Sprite>("NewRes/GoodLuckCharm");
        mainPanle.Bomboo = Label("Bomboo", main, "", 100, 580);
        mainPanle.CurrentGet = Label("CurrentGet", main, "", 0, 500);

        Make("PandaParent", main);
        var group = Make("PandaGroup", main);
        var map = group.AddComponent<Map>();
        group.AddComponent<PandaTip>();
        // Three holding slots, Exile1 to Exile3. Each is a Content with a 120 by 120 box tagged
        // Exile, and Host's drag command can name them directly.
        var exile = Make("Exile", main);
        for (int i = 1; i <= 3; i++)
        {
            var slot = Make("Exile" + i, exile);
            slot.AddComponent<Content>();
            Box(slot, 120, 120, "Exile");
        }

        // AddBtn and ReBack share the position (0, -540). ReBack's 600 by 120 box, tagged
        // Recovery, covers that whole strip.
        var add = Make("AddBtn", main, 0, -540);
        add.AddComponent<Image>();
        Label("Lv_txt", add);
        Label("Price_txt", add, "", 0, -30);
        mainPanle.addBtn = add.AddComponent<Button>();
        var reBack = Make("ReBack", main, 0, -540);
        reBack.AddComponent<Image>();
        Box(reBack, 600, 120, "Recovery");
        Label("Lv_txt", reBack);
        Label("Value_txt", reBack, "", 0, -30);

        mainPanle.IllustrationsBtn = Button("IllustrationsBtn", main, "图鉴", -280, -540);
        Make("PandeCard", main, -280, -440).AddComponent<Image>();
        // The hour reward button and the PlayFuns clock are placed at the same point, 280, 420.
        Button("HourReward", main, "整点奖励", 280, 420).gameObject.AddComponent<RewardsJump>();
        var clock = Make("PlayFuns", main, 280, 420);
        clock.AddComponent<Image>();
        Label("Text", clock, "整点再来");
        mainPanle.Setting = Button("Setting", main, null, 300, 580);
        mainPanle.Setting.gameObject.AddComponent<SettingRotate>();

        // EffectRecycling also sits at (0, -540), so the burst of currency icons starts from the
        // buy button.
        var effect = Make("EffectRecycling", main, 0, -540);
        var currency = Make("Currency", effect, 0, 0, false);
        currency.AddComponent<Image>().sprite = Resources.Load<Sprite>("NewRes/GrowthValue");
        // The template is inactive and stays hidden. UICurrencyCollect clones it under this object
        // and activates each copy.
        effect.AddComponent<UICurrencyCollect>().currencyTemplate = currency;
        Make("RainWaterRipples", main);

        // The illustration book starts at zero scale. IllustrationsPanle sits on its Content child
        // and gets the outer panel through Illustr.
        var illustrations = Make("Illustrations", main);
        illustrations.transform.localScale = Vector3.zero;
        illustrations.AddComponent<Image>();
        var content = Make("Content", illustrations);
        content.AddComponent<GridLayoutGroup>();
        var book = content.AddComponent<IllustrationsPanle>();
        book.Close = Button("Close", illustrations, "关闭", 300, 560);
        book.Illustr = illustrations;

        Make("FPS").AddComponent<FPSDisplay>();
        var rain = Make("RainPrefab2D");
        rain.AddComponent<RainScript2D>().RainSound = new AudioClip { name = "Rain" };
        rain.AddComponent<Rain>();

        var panel = Make("SetUpPanel");
        panel.AddComponent<Image>();
        var setUp = panel.AddComponent<SetUpPanel>();
        // The settings close button is made a child of the TitleTips label, not of the panel
        // itself.
        Button("Closesetbtn", Label("TitleTips", panel, "设置", 0, 300).gameObject, "关闭", 280);
        Button("ExampleBtn", panel, "玩法说明", 0, 150);
        // EffecTips has no text of its own and holds both the sound on and sound off buttons.
        var effecTips = Button("EffecTips", panel, null, 0, 50).gameObject;
        Button("EffectOnBtn", effecTips, "音效: 开");
        Button("EffectOffBtn", effecTips, "音效: 关");
        Button("AboutBtn", panel, "关于", 0, -50);
        Button("ExitBtn", panel, "退出游戏", 0, -150);
        // The instructions and about panels are made with Hidden, so they stay unseen inside the
        // settings panel until opened.
        var example = Hidden("ExamplePanel", panel);
        Button("CloseexBtn", Label("ExampleTips", example, "购买熊猫, 把两只同阶的熊猫拖到一起合成更高阶的熊猫").gameObject, "关闭", 280, 200);
        var about = Hidden("AboutPanel", panel);
        Label("Text", about, "关于本游戏");
        Button("CloseabBtn", about, "关闭", 280, 200);

        var funs = Make("PlayFunsPanle");
        funs.AddComponent<Image>();
        funs.AddComponent<Button>();
        funs.AddComponent<PlayFunsPanle>();
        // Both LevelUp cards start at x -1000, off to the left of the visible area.
        var funsCard = Make("LevelUp", funs, -1000);
        Make("Image", Label("Value_txt", funsCard).gameObject).AddComponent<Image>();
        var bear = Make("Bear_img", funsCard);
        bear.AddComponent<Image>();
        Label("Bear_txt", bear);
        Make("Image", Label("Full_txt", funsCard).gameObject).AddComponent<Image>();

        // LevelUpPanle, TipsPanle and UnLinePanle are inactive roots, so none of them shows until
        // a script activates it.
        var levelUp = Make("LevelUpPanle", null, 0, 0, false);
        var levelUpPanle = levelUp.AddComponent<LevelUpPanle>();
        levelUp.AddComponent<ShareSDK>();
        var levelCard = Make("LevelUp", levelUp, -1000);
        Label("Title", levelCard, "恭喜升级", 0, 200);
        var picture = Make("Player", levelCard);
        levelUpPanle.player = picture.AddComponent<Image>();
        Label("Name", picture);
        levelUpPanle.share = Button("Share", levelCard, "分享", -120, -200);
        levelUpPanle.ok = Button("OK", levelCard, "确定", 120, -200);

        var tips = Make("TipsPanle", null, 0, 0, false);
        tips.AddComponent<Image>();
        tips.AddComponent<TipsPanle>().tips = Label("Text", tips);

        var offlinePanel = Make("UnLinePanle", null, 0, 0, false);
        offlinePanel.AddComponent<Image>();
        offlinePanel.AddComponent<Button>();
        var unLine = offlinePanel.AddComponent<UnLinePanle>();
        Label("Title", offlinePanel, "离线收益", 0, 150);
        unLine.GV = Label("GV", offlinePanel, "", 0, 50);
        unLine.HV = Label("HV", offlinePanel, "", 0, -50);

        // Links the objects built above into the components' fields. Map, PandaDataRead and
        // MainPanle share the same PandaGroup and Exile objects.
        data.ill = offlinePanel;
        data.map = group;
        data.exile = exile;
        map.exile = exile.transform;
        map.OffLine = offLine;
        map._add = add;
        map.mainPanle = mainPanle;
        mainPanle.SetUpPanel = panel;
        mainPanle.map = group.transform;
        mainPanle.Illustrations = illustrations;
        mainPanle.LevelUpPanle = levelUp;
        mainPanle.TipsPanle = tips;
        back._Seting = panel;
        setUp._TipsPanel = tips;
    }
}
