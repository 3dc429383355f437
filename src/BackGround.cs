/*
 * Cross-fades the background by changing the alpha of the child Image over the self Image,
 * starting 1 s after Start and stepping alpha by 0.005 every 0.1 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BackGround : MonoBehaviour
{
    public List<Sprite> bgGroup;
    public int changeTime = 10;
    public Image child;    //子物体上的背景变动图
    public Image self;     //自身上的图片
    bool isAdd = true;     //两张图片间的颜色渐变切换

    void Start()
    {
        self.sprite = bgGroup[0];
        child.sprite = bgGroup[1];
        InvokeRepeating("timeCount", 1, 0.1f);
    }
    void timeCount()
    {
        // While isAdd holds, the child fades out to reveal self; then the child takes the third
        // sprite and fades back in until opaque, which sets isAdd again.
        if (child.color.a > 0 && isAdd)
        {
            child.color = new Color(1, 1, 1, child.color.a - 0.005f);
        }
        else
        {
            isAdd = false;
            child.sprite = bgGroup[2];
            child.color = new Color(1, 1, 1, child.color.a + 0.005f);
            if (child.color.a >= 1)
            {
                isAdd = true;
            }
        }
    }
    void Update()
    {
    }
}
