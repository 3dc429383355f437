/*
 * Raises and lowers a RainScript2D's intensity in fixed steps once a timer passes a random
 * threshold, and shows the ripple container while it rains.
 */
using UnityEngine;
public class Rain : MonoBehaviour
{
    DigitalRuby.RainMaker.RainScript2D rain;

    //时间计算下雨
    private float rainTiming = 0;
    private float currentRainTime = 0;
    private float rainThreshold;

    //预制体物品
    GameObject waterRipples;//水波
    GameObject rainWaterRipples;//下雨产生的水波容器

    void Start()
    {
        rain = GetComponent<DigitalRuby.RainMaker.RainScript2D>();
        waterRipples = Resources.Load("WaterRipple") as GameObject;
        rainWaterRipples = GameObject.Find("RainWaterRipples");
        rainWaterRipples.gameObject.SetActive(false);
        InitWaterRipples();
    }
    private void FixedUpdate()
    {
        // The threshold, 60 to 300 seconds, is drawn once each wait; once the timer passes it,
        // StartToRain runs every step until the cycle ends.
        if (rainTiming == 0)
            rainThreshold = UnityEngine.Random.Range(60f, 300f);//在时间范围随机下雨

        rainTiming += Time.deltaTime;
        if (rainTiming >= rainThreshold)
        {
            StartToRain(30);
        }
    }
    /// <summary>
    /// 下雨的时间控制
    /// </summary>
    /// <param name="rainTime"></param>
    private void StartToRain(float rainTime)
    {
        currentRainTime += Time.deltaTime;
        if (currentRainTime <= rainTime)
        {
            // With rainTime 30 each step adds 1/1500, so 1500 steps raise intensity by 1 and as
            // many lower it again.
            rain.RainIntensity += 1f / (rainTime * 50f);
            rainWaterRipples.gameObject.SetActive(true);
        }
        if (currentRainTime >= rainTime)
        {
            rain.RainIntensity -= 1f / (rainTime * 50f);
            // Only when intensity falls to 0 are the ripples hidden and both timers reset, so the
            // wait for the next rain begins.
            if (rain.RainIntensity <= 0)
            {
                rainWaterRipples.gameObject.SetActive(false);
                currentRainTime = 0;
                rainTiming = 0;
            }
        }
    }
    /// <summary>
    /// 产生水波纹
    /// </summary>
    private void InitWaterRipples()
    {
        for (int i = 0; i < 100; i++)
        {
            GameObject a = Instantiate(waterRipples, rainWaterRipples.transform);
            a.transform.localPosition = new Vector3(UnityEngine.Random.Range(-350, 350),
                UnityEngine.Random.Range(-460, 250), 0);
        }
    }
}
