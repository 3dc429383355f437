/*
 * Shows a random game hint in a text box and hides the box three seconds after each activation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HiddleTips : MonoBehaviour
{
    public Text tipstext;
    private List<string> tips = new List<string>(8);
    private void OnEnable()
    {
        // This runs on every activation, so each showing is hidden after three seconds.
        Invoke("HiddleTransform", 3.0f);
    }

    void Start()
    {

        tips.Add("竹子好好吃呀");
        tips.Add("我超级喜欢吃竹子呢");
        tips.Add("离线收益只有两小时哦");
        tips.Add("整点奖励只会在每个整点开启哦");
        tips.Add("整点奖励每小时可以领取一次哦");
        tips.Add("整点奖励有几率会给出当前最高阶的小熊哦");
        tips.Add("在线越长幸运符获取收益越高哦");
        tips.Add("幸运符每30秒计算一次收益哦");
        tips.Add("你知道嘛，点击设置可以退出游戏哦");
        tips.Add("领取整点奖励记得留一个格子哦");
        tips.Add("离线收益有一定几率获得幸运符哦");
        tips.Add("“幸运符”是合成小熊所必需的物品哦");
        tips.Add("“成长值”是生产小熊所必需的物品哦");
        tips.Add("我要快点长大");

        ShowTipsText();
    }

    /// <summary>
    /// 提示语隐藏
    /// </summary>
    private void HiddleTransform()
    {
        gameObject.SetActive(false);
    }


    private void ShowTipsText()
    {
        // The integer Random.Range excludes its upper bound, so any of the 14 tips can be picked.
        tipstext.text = tips[Random.Range(0, tips.Count)];
    }



}
