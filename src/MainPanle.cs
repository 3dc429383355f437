/*
 * Drives the main screen: it loads the Data JSON table, caches scene objects, and on every
 * FixedUpdate refreshes the level, income, growth value and charm counts from PlayerPrefs. Update
 * checks each frame whether the hourly reward was already claimed in the current hour and, if not,
 * swaps the PlayFuns object for the HourReward button. Claiming picks a reward type by weighted
 * chance through Inder, stores the claim day and hour, applies the reward and tells PlayFunsPanle
 * by SendMessage which prompt to show. It also opens the illustrations, settings, level-up and
 * tips panels and forwards the buy-panda action to the Map component.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainPanle : MonoBehaviour
{
    public GameObject SetUpPanel;
    public string jsonStr;
    /// <summary>
    /// Shared parsed table, indexed by level minus one; OnOclock reads RebackEnergy,
    /// OclockReWardMin, OclockReWardMax, Name and Level from those rows.
    /// </summary>
    public static JsonData jsonData;
    /// <summary>
    /// 成长值文本
    /// </summary>
    public Text GrowthValue_txt;
    public Text Level;
    public Text Bomboo;
    public Text CurrentGet;
    public Button addBtn;
    public Button IllustrationsBtn;

    private GameObject PlayFunsPanle;
    private GameObject ReBack;
    private Text ReBackLv_txt;
    private Text ReBackValue_txt;
    private GameObject Oclock;
    //设置按钮
    public Button Setting;
    //展示区的父物体
    public GameObject parent;
    //地图显示区物体对象
    public Transform map;
    //图鉴列表对象
    public GameObject Illustrations;
    private GameObject _Content;
    //主界面的card对象
    private GameObject PandeCard;
    private Vector3 PandeCardPos;
    //恭喜升级面板
    public GameObject LevelUpPanle;
    //tips面板
    public GameObject TipsPanle;

    //小时奖励按钮
    private GameObject _HourReward;
    //记录上次领取成长值的小时
    private int lastTimeDayReceive;
    private int lastTimeHourReceive;

    /// <summary>
    /// Reward weights set in Start; index i matches key i in ObjectValue.
    /// </summary>
    float[] ProbabilityValue;
    [SerializeField]
    bool isGetRecomed = true;
    /// <summary>
    /// Maps a drawn index to a reward name; the first two names are also the PlayerPrefs keys of
    /// those currencies.
    /// </summary>
    Dictionary<int, string> ObjectValue = new Dictionary<int, string>();

    //显示K/W/M
    private enum GVSHOW
    {
        zero,
        kilo,
        myriad,
        million
    }
    public void Awake()
    {
        Application.targetFrameRate = 60;

        //解析数据
        jsonStr = Resources.Load("Data").ToString();
        jsonData = JsonMapper.ToObject(jsonStr);

        // GameObject.Find only sees active objects, so each object is looked up before it is
        // deactivated; hiding first would make a later Find return null.
        PlayFunsPanle = GameObject.Find("PlayFunsPanle");
        PlayFunsPanle.SetActive(false);

        ReBack = GameObject.Find("ReBack");
        ReBack.SetActive(false);
        ReBackLv_txt = ReBack.transform.Find("Lv_txt").GetComponent<Text>();
        ReBackValue_txt = ReBack.transform.Find("Value_txt").GetComponent<Text>();

        _Content = GameObject.Find("Content");

        SetUpPanel.SetActive(false);

        PandeCard = GameObject.Find("PandeCard");
        // World position saved so the card can be moved back after the illustrations close.
        PandeCardPos = PandeCard.transform.position;

        _HourReward = GameObject.Find("HourReward");
        _HourReward.SetActive(false);

        Oclock = GameObject.Find("PlayFuns");

        isGetRecomed = true;

        //点击添加按钮，调用脚本-添加熊，挂载在map molist 物体上
        addBtn.onClick.AddListener(AddPanda);
        //点击熊猫软妹图鉴按钮
        IllustrationsBtn.onClick.AddListener(ShowIllustrations);
        //点击每小时奖励
        _HourReward.GetComponent<Button>().onClick.AddListener(OnOclock);
        //点击设置按钮，切换到设置
        Setting.onClick.AddListener(OnSetting);
        // Fills the buy button's labels as soon as the scene starts.
        AddView();

    }
    private void Update()
    {

        // The minute is formatted with two digits, so this holds for the whole of minute 20 of
        // every hour and sets the flag on each frame during it.
        if (DateTime.Now.ToString("mm") == "20")
        {
            isGetRecomed = true;
        }
        RemindHour();
    }

    //显示购买熊猫按钮
    public void ShowAddBtn()
    {
        addBtn.gameObject.SetActive(true);
    }
    //显示回退提示
    public void ShowReBack(string value)
    {
        ReBack.gameObject.SetActive(true);
        // Expects "level_value"; a string without '_' leaves no index 1 and throws.
        string[] valueReBack = value.Split('_');
        ReBackLv_txt.text = valueReBack[0];
        ReBackValue_txt.text = valueReBack[1];
    }

    //隐藏购买熊猫按钮
    public void HiddenAddBtn()
    {
        addBtn.gameObject.SetActive(false);
    }

    //隐藏回退提示
    public void HiddenReBack()
    {
        ReBack.gameObject.SetActive(false);
    }
    /// <summary>
    /// 领取每小时奖励的按钮启用
    /// </summary>

    private void RemindHour()
    {
        if (DateTime.Now.Minute >= 0 && DateTime.Now.Minute <= 59)
        {
            // Day is counted as days since DateTime.MinValue, the same measure OnOclock stores, so
            // day plus hour identifies one clock hour; missing keys read as 0.
            lastTimeDayReceive = PlayerPrefs.GetInt("lastTimeDayReceive");
            lastTimeHourReceive = PlayerPrefs.GetInt("lastTimeHourReceive");

            //同一天一样的小时
            if ((lastTimeDayReceive == (DateTime.Today - DateTime.MinValue).Days) && (lastTimeHourReceive == DateTime.Now.Hour))
            {
                return;
            }
            // Otherwise the hourly button replaces the PlayFuns object and its RewardsJump script
            // is enabled; this repeats every frame until a claim for this hour is saved.
            Oclock.gameObject.SetActive(false);
            _HourReward.gameObject.SetActive(true);
            _HourReward.gameObject.GetComponent<RewardsJump>().enabled = true;
        }
    }
    private void LevelView()
    {
        //第一次的等级
        if (!PlayerPrefs.HasKey("level"))
        {
            PlayerPrefs.SetInt("level", 1);
        }

        // Shows the entry whose Level equals the stored level; if none matches, the text keeps its
        // previous value.
        foreach (PandaData pandaData in PandaDataRead.pandaDatas)
        {
            if (pandaData.Level == PlayerPrefs.GetInt("level"))
            {
                Level.text = pandaData.Level.ToString();
            }
        }
    }

    public void AddView()
    {
        //第一次的等级
        if (!PlayerPrefs.HasKey("NextAdd"))
        {
            PlayerPrefs.SetInt("NextAdd", 1);
        }
        // Child 0 shows the next buyable level and child 1 its cost; NextAdd 4 reads RebackEnergy
        // from pandaDatas index 3.
        addBtn.transform.GetChild(0).GetComponent<Text>().text = "Lv "+PlayerPrefs.GetInt("NextAdd").ToString();
        addBtn.transform.GetChild(1).GetComponent<Text>().text = "需要成长值"+ PandaDataRead.pandaDatas[PlayerPrefs.GetInt("NextAdd")-1].RebackEnergy;
    }
    private void CurrentGetView()
    {
        //保证不为空
        if (!PlayerPrefs.HasKey("GrowthValue"))
        {
            // Starts the growth value at 5000 when the key is missing, the same default GrowthView
            // uses.
            PlayerPrefs.SetInt("GrowthValue", 5000);
        }
        int temp = 0;
        //获取成长值的原理
        if (map.childCount > 0)
        {
            // Each slot flagged hasPanda adds the Recommend value of its panda's level, read from
            // the slot's first child; two level-2 pandas and one level-5 panda give twice entry 1
            // plus entry 4.
            for (int i = 0; i < map.childCount; i++)
            {
                if (map.GetChild(i).GetComponent<Content>().hasPanda)
                {
                    temp += PandaDataRead.pandaDatas[map.GetChild(i).GetChild(0).GetComponent<ManyPanda>().Level - 1].Recommend;
                }
            }
        }
        // The total is stored under "current" and read back for the income label.
        PlayerPrefs.SetInt("current", temp);
        //计算器当前收益
        //主界面打印信息
        CurrentGet.text = "当前总收益: " + PlayerPrefs.GetInt("current").ToString() + " /秒";
        // Cleared on every recompute, so the list is emptied at each FixedUpdate.
        PandaDataRead.getValueList.Clear();
    }

    private void GrowthView()
    {
        //第一次的成长值
        if (!PlayerPrefs.HasKey("GrowthValue"))
        {
            PlayerPrefs.SetInt("GrowthValue", 5000);
        }
        //主界面显示成长值
        int tempGV = PlayerPrefs.GetInt("GrowthValue");
        ShowFormat(tempGV, GrowthValue_txt);
    }

    private void BombooView()
    {
        //第一次得到幸运符
        if (!PlayerPrefs.HasKey("GoodLuckCharm"))
        {
            PlayerPrefs.SetInt("GoodLuckCharm", 500);
        }
        int tempGV = PlayerPrefs.GetInt("GoodLuckCharm");
        ShowFormat(tempGV, Bomboo);
    }

    /// <summary>
    /// 显示格式
    /// </summary>
    /// <param name="tempGV"></param>
    /// <param name="target"></param>
    private void ShowFormat(int tempGV, Text target)
    {
        // Below 1000 the number is shown as is; 5000 becomes "5.0K" and 25000 becomes "2.5W", with
        // the decimal digit truncated, so 1999 shows "1.9K".
        if (tempGV < 1000)
        {
            target.text = tempGV.ToString();
        }
        if (tempGV > 999 && tempGV < 10000)
        {
            target.text = (tempGV / 1000).ToString() + "." + (tempGV % 1000 / 100).ToString() + "K";
        }
        if (tempGV >= 10000)
        {
            target.text = (tempGV / 10000).ToString() + "." + (tempGV % 10000 / 1000).ToString() + "W";
        }
        // The checks run in order and later ones overwrite earlier ones: 1234567 first becomes
        // "123.4W", then "1.2M"; exactly 1000000 fails the strict test and stays "100.0W".
        if (tempGV > 100 * 10000)
        {
            target.text = (tempGV / 1000000).ToString() + "." + (tempGV % 1000000 / 100000).ToString() + "M";
        }
    }

    private void FixedUpdate()
    {
        // Runs every physics step, so the labels follow PlayerPrefs without explicit calls;
        // ViewChange does the same on demand and also refreshes the buy button.
        LevelView();
        CurrentGetView();
        GrowthView();
        BombooView();
    }

    public void ViewChange()
    {
        LevelView();
        CurrentGetView();
        GrowthView();
        BombooView();
        AddView();
    }

    /// <summary>
    /// 主界面上有一个按钮，可以生产新的熊猫造型
    /// </summary>
    private void AddPanda()
    {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        map.GetComponent<Map>().AddPanda();
    }


    /// <summary>
    /// 展示图鉴页面
    /// </summary>
    private void ShowIllustrations()
    {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.OPENILLUSTRATION);
        // The card tweens first; in its completion the panel scales in over 0.3 seconds, the grid
        // layout is enabled 0.35 seconds later, and Place and Showllustrations are called by name
        // through SendMessage.
        PandeCard.transform.DOLocalMove(new Vector3(115, 650, 0), 0.5f).OnComplete(() =>
        {
            SingletonWithObj<AnimManager>.Instance().FromSmallToBig(Illustrations, 1f, 0.3f, false);

            Invoke("ContentGroupEnabled", 0.35f);
            //启用中心排列	
            _Content.GetComponent<IllustrationsPanle>().SendMessage("Place");
            //展示熊猫集合
            _Content.GetComponent<IllustrationsPanle>().SendMessage("Showllustrations");
        });



    }

    /// <summary>
    /// 关闭图鉴页面的按钮合成
    /// </summary>
    private void CloseIllustrationsPandeCardMove()
    {
        // PandeCardPos came from transform.position, so the world-space DOMove is used here even
        // though the opening tween is local.
        PandeCard.transform.DOMove(PandeCardPos, 0.5f);

    }

    private void CloseIllustrationsCallback()
    {
        // Waits 0.3 seconds before the card moves back.
        Invoke("CloseIllustrationsPandeCardMove", 0.3f);
    }


    private void ContentGroupEnabled()
    {
        _Content.GetComponent<GridLayoutGroup>().enabled = true;

    }

    //概率数组初始化
    private void Init()
    {
        // 40% good-luck charm, 40% growth value, 20% bear.
        ProbabilityValue = new float[3] { 0.4f, 0.4f, 0.2f };

    }
    //对象数组初始化
    private void InitObjectValue()
    {
        // Dictionary.Add throws on a repeated key, so this must run only once, as Start does.
        ObjectValue.Add(0, "GoodLuckCharm");
        ObjectValue.Add(1, "GrowthValue");
        ObjectValue.Add(2, "Bear");
    }
    //通过随机数的大小确定属于哪一个概率区
    int Inder(float[] ProbabilityValue)
    {
        float randomValue = 0;
        for (int i = 0; i < ProbabilityValue.Length; i++)
        {
            randomValue += ProbabilityValue[i];

        }
        // Draws in [0, total]; with 0.4, 0.4 and 0.2 a draw of 0.65 fails the first weight, drops
        // to 0.25 and returns index 1.
        float Probability = UnityEngine.Random.Range(0, randomValue);
        for (int j = 0; j < ProbabilityValue.Length; j++)
        {

            if (Probability < ProbabilityValue[j])
            {
                return j;
            }
            Probability -= ProbabilityValue[j];
        }
        // Reached when float rounding leaves the draw at or above the last weight, and then picks
        // the last entry.
        return ProbabilityValue.Length - 1;
    }

    private void Start()
    {
        // Weights and reward names are filled here, before any hourly claim can draw from them.
        Init();
        InitObjectValue();
    }

    /// <summary>
    /// 创建新的对象，由幸运符、成长值和新的熊猫
    /// </summary>
    public void CreatObj()
    {
        string value = ObjectValue[Inder(ProbabilityValue)];
        print(value);
    }

    private void test()
    {
        int L = 0;
        int V = 0;
        int B = 0;
        // Draws a single reward per call and prints the tallies.
        for (int i = 0; i < 1; i++)
        {
            switch (ObjectValue[Inder(ProbabilityValue)])
            {

                case "GoodLuckCharm":
                    {
                        L++;
                    }
                    break;
                case "GrowthValue":
                    V++;
                    break;
                case "Bear":
                    B++;
                    break;
            }
        }
        print("幸运符:" + L + "成长值:" + V + "熊:" + B);
    }

    /// <summary>
    /// 领取每小时奖励
    /// </summary>
    private void OnOclock()
    {
        string rewardType = ObjectValue[Inder(ProbabilityValue)];
        switch (rewardType)
        {
            //1.幸运符：幸运符：取xx-xx（xx为熊猫表中的波兰球取值）的随机数，领取后，显示“获得xx幸运符”提示框，点击确定
            case "GoodLuckCharm":
                break;
            //2.成长值：当前熊等级对应的可领取成长值，领取后，提示框为获得xxx成长值
            case "GrowthValue":
                break;
            //3.熊：在熊猫表中随机取一只>=最大等级的熊（进阶阶段较低时，可能取出比当前等级高3级以上的），领取后，提示框为获得xx熊，点击确定  
            //若插入失败，则转为获得等量成长值。当获得2~4级镇魂符不会降低熊猫等级
            case "Bear":
                break;
        }
        // Saving the claim day and hour makes RemindHour keep the button hidden until the clock
        // hour changes.
        lastTimeDayReceive = (DateTime.Today - DateTime.MinValue).Days;
        lastTimeHourReceive = DateTime.Now.Hour;
        PlayerPrefs.SetInt("lastTimeDayReceive", lastTimeDayReceive);
        PlayerPrefs.SetInt("lastTimeHourReceive", lastTimeHourReceive);
        switch (rewardType)
        {
            //2.成长值：当前熊等级对应的可领取成长值，领取后，提示框为获得xxx成长值
            case "GrowthValue":
                // At level 3 this adds jsonData[2].RebackEnergy; the message "amount_GrowthValue"
                // is split on '_' by the receiving panel.
                PlayerPrefs.SetInt("GrowthValue", PlayerPrefs.GetInt("GrowthValue") + (int)jsonData[PlayerPrefs.GetInt("level") - 1]["RebackEnergy"]);
                PlayFunsPanle.gameObject.SetActive(true);
                PlayFunsPanle.SendMessage("ShowObtainValue", (jsonData[PlayerPrefs.GetInt("level") - 1]["RebackEnergy"]).ToString() + "_GrowthValue");
                Oclock.gameObject.SetActive(true);
                _HourReward.gameObject.SetActive(false);
                break;
            case "GoodLuckCharm":
                int MemberValueMix = (int)jsonData[PlayerPrefs.GetInt("level") - 1]["OclockReWardMin"];
                int MemberValueMax = (int)jsonData[PlayerPrefs.GetInt("level") - 1]["OclockReWardMax"];
                // Inclusive range from the current level's row, so both bounds can be drawn.
                int resultValue = RandomReran(MemberValueMix, MemberValueMax);
                PlayerPrefs.SetInt("GoodLuckCharm", PlayerPrefs.GetInt("GoodLuckCharm") + resultValue);
                PlayFunsPanle.gameObject.SetActive(true);
                PlayFunsPanle.SendMessage("ShowObtainValue", resultValue.ToString() + "_GoodLuckCharm");
                Oclock.gameObject.SetActive(true);
                _HourReward.gameObject.SetActive(false);
                break;
            case "Bear":

                int turn = 0;
                // Scans slots in child order and fills the first empty one with a panda at the
                // current level, storing that level under the slot's name; break leaves turn at
                // the filled index.
                for (; turn < map.childCount; turn++)
                {
                    if (!map.GetChild(turn).GetComponent<Content>().hasPanda)
                    {
                        //插入新熊
                        map.GetComponent<Map>().CreatPand(map.GetChild(turn), (sbyte)PlayerPrefs.GetInt("level"));
                        map.GetChild(turn).GetComponent<Content>().hasPanda = true;
                        PlayerPrefs.SetInt(map.GetChild(turn).name, map.GetChild(turn).GetChild(0).GetComponent<ManyPanda>().Level);

                        //显示插入熊显示框为固定熊
                        PlayFunsPanle.gameObject.SetActive(true);
                        PlayFunsPanle.SendMessage("ShowObtainBear", (jsonData[PlayerPrefs.GetInt("level") - 1]["Name"]).ToString());

                        Oclock.gameObject.SetActive(true);
                        _HourReward.gameObject.SetActive(false);

                        break;
                    }

                }
                //插入失败
                if (turn == 12)
                {
                    //显示成长值
                    PlayerPrefs.SetInt("GrowthValue", PlayerPrefs.GetInt("GrowthValue") + (int)jsonData[PlayerPrefs.GetInt("level") - 1]["RebackEnergy"]);
                    PlayFunsPanle.gameObject.SetActive(true);
                    PlayFunsPanle.SendMessage("ShowSeatFull", "Lv" + (jsonData[PlayerPrefs.GetInt("level") - 1]["Level"]).ToString() + " 熊熊\n" + jsonData[PlayerPrefs.GetInt("level") - 1]["RebackEnergy"]);
                    Oclock.gameObject.SetActive(true);
                    _HourReward.gameObject.SetActive(false);
                }
                break;

        }

    }

    /// <summary>
    /// 打开设置界面
    /// </summary>
    public void OnSetting()
    {
        //播放设置点击的音效
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        SetUpPanel.gameObject.SetActive(true);

        // Disabling the Button component makes it ignore clicks; the button then moves 50 left and
        // 50 up before the settings panel scales in.
        Setting.enabled = false;


        Setting.gameObject.GetComponent<RectTransform>().DOLocalMove(new Vector3(Setting.transform.localPosition.x - 50, Setting.transform.localPosition.y + 50, 0), .3f).OnComplete(
            () =>
            {
                SingletonWithObj<AnimManager>.Instance().FromSmallToBig(SetUpPanel.gameObject, 1f, .3f, false);
            }
            );


    }

    public void LevelUp()
    {
        LevelUpPanle.SetActive(true);

    }

    public void Tips()
    {
        TipsPanle.SetActive(true);

    }

    private int RandomReran(int min, int max)
    {
        // Random.Range with ints excludes its maximum, so adding 1 makes max reachable: min 3 and
        // max 5 give 3, 4 or 5.
        return UnityEngine.Random.Range(min, max + 1);//确保随机数包含升级属性
    }

}
