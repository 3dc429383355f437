/*
 * Fades an Image out and in over 1 s each, forever, after a random delay of 0, 1/3, 2/3, 1 or 4/3
 * seconds so stars stay out of step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class StarsTwinkle : MonoBehaviour
{
    void Start()
    {
        int a = Random.Range(0, 5);             //随机延迟，使星星错开闪烁
        Invoke("Twinkle", a / 3f);
    }
    void Twinkle()
    {
        GetComponent<Image>().DOFade(0, 1f).SetLoops(-1, LoopType.Yoyo);
    }
}
