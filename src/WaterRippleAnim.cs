/*
 * Plays a ripple on a UI image: starting from zero scale, it grows to 1.3 while fading out over
 * two seconds, then snaps back to zero scale and its starting colour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class WaterRippleAnim : MonoBehaviour
{
    private float ran;
    private Color color;
    void Start()
    {
        // The integer Random.Range gives 0 to 4, so the delay ran/3 is 0 to about 1.33 seconds,
        // which staggers the ripples.
        ran = Random.Range(0, 5);
        color = transform.GetComponent<Image>().color;
    }

    void Update()
    {
        Invoke("WaterRipple",ran/3);
    }

    private void WaterRipple()
    {
        // A ripple starts only from exactly zero scale, so repeated calls do nothing while one is
        // growing.
        if (transform.localScale==Vector3.zero)
        {
            transform.GetComponent<Image>().DOFade(0f, 2f);
            transform.DOScale(1.3f,2f).OnComplete(()=> {
                transform.localScale = Vector3.zero;
                transform.GetComponent<Image>().color = color;
            });
        }
    }

    private void Fade()
    {
        transform.GetComponent<Image>().DOFade(0f, 2f).SetLoops(-1, LoopType.Restart);
    }
}
