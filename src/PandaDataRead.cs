/*
 * Loads the per-level data table from a JSON TextAsset and all panda sprites into static lists
 * during Awake, and pays out offline rewards on request. The offline pass reads each slot's level
 * from PlayerPrefs under the slot's name and measures the seconds since the stored "Offline" time.
 * Map slots add growth for that time, and exile slots may add charms. The totals are saved, and
 * the offline panel is shown when anything was earned.
 */
using UnityEngine;
using System.Collections; 
using LitJson;
using System.Collections.Generic;

public class PandaDataRead : MonoBehaviour {
    public  TextAsset dataText;
    public  GameObject ill;
    public GameObject map;
    public GameObject exile;
    [HideInInspector]
    public static List<PandaData> pandaDatas;
    /// <summary>
    /// Appended to by ManyPanda.ReturnLevel.
    /// </summary>
    public static List<int> getValueList; 
    private int tempCombine; 
    private int tempHV; 

    void Awake() {
        pandaDatas = new List<PandaData>();
        getValueList = new List<int>();
        // Both coroutines do their work before their first yield, so the lists are filled before
        // Awake returns.
        StartCoroutine(ReadPandaData());
        StartCoroutine(ReadPandaSprite());
    }

    //离线
    public void UnLineRecomend() {  
        StartCoroutine(GetTime());
    }
    private IEnumerator GetTime()
    {
        // Seconds are counted from this fixed point to DateTime.Now; every stored "Offline" value
        // uses the same base, so only differences matter.
        System.DateTime dateStart = new System.DateTime(1970, 1, 1, 8, 0, 0);
        int timeStamp = System.Convert.ToInt32((System.DateTime.Now - dateStart).TotalSeconds); 
        // The first call only records the time and computes no rewards.
        if (!PlayerPrefs.HasKey("Offline")) {
            PlayerPrefs.SetInt("Offline", timeStamp); 
        }
        else {
            for (int i = 0; i < map.transform.childCount; i++) {
                if (PlayerPrefs.GetInt(map.transform.GetChild(i).name) != 0) {
                    // The three ranges add up to Recommend times min(elapsed, 7200), summed into
                    // tempCombine: elapsed 5000 with Recommend 3 gives 15000, and elapsed 9000 is
                    // capped at 7200.
                    if (timeStamp - PlayerPrefs.GetInt("Offline") < 3600) {
                        int tempNum = pandaDatas[PlayerPrefs.GetInt(map.transform.GetChild(i).name) - 1].Recommend * ((timeStamp - PlayerPrefs.GetInt("Offline")));
                        tempCombine = tempCombine + tempNum;
                    }
                    if (timeStamp - PlayerPrefs.GetInt("Offline") >= 7200) {
                        int tempNum1 = pandaDatas[PlayerPrefs.GetInt(map.transform.GetChild(i).name) - 1].Recommend * 7200;
                        tempCombine = tempCombine + tempNum1;
                    }
                    if (timeStamp - PlayerPrefs.GetInt("Offline") >= 3600 && timeStamp - PlayerPrefs.GetInt("Offline") < 7200) {
                        int tempNum = pandaDatas[PlayerPrefs.GetInt(map.transform.GetChild(i).name) - 1].Recommend * ((timeStamp - PlayerPrefs.GetInt("Offline")));
                        tempCombine = tempCombine + tempNum;
                    }
                }
            }
            for (int j = 0; j < exile.transform.childCount; j++) {
                if (PlayerPrefs.GetInt(exile.transform.GetChild(j).name) != 0) {
                    if (timeStamp - PlayerPrefs.GetInt("Offline") < 3600) {
                        // The factor is the elapsed seconds divided by 300 with integer division,
                        // multiplied by a random charm amount in the level's range; elapsed 1000
                        // gives a factor of 3.
                        int tempNum = Random.Range(pandaDatas[PlayerPrefs.GetInt(exile.transform.GetChild(j).name) - 1].BombooMin, pandaDatas[PlayerPrefs.GetInt(exile.transform.GetChild(j).name) - 1].BombooMax +1) * ((timeStamp - PlayerPrefs.GetInt("Offline")) / 300);
                        // The whole amount is added to tempHV only on a 4-in-10 roll per slot.
                        int temp = Random.Range(1, 11);
                        if (temp < 5) {
                            tempHV = tempHV + tempNum;
                        }
                    }
                    if (timeStamp - PlayerPrefs.GetInt("Offline") >= 3600) {
                        // Past an hour, the elapsed time is capped at 7200 seconds, so the factor
                        // is at most 24.
                        int tempNum = Random.Range(pandaDatas[PlayerPrefs.GetInt(exile.transform.GetChild(j).name) - 1].BombooMin, pandaDatas[PlayerPrefs.GetInt(exile.transform.GetChild(j).name) - 1].BombooMax + 1) * (System.Math.Min(timeStamp - PlayerPrefs.GetInt("Offline"), 7200) / 300);
                        int temp = Random.Range(1, 11);
                        if (temp < 5) {
                            tempHV = tempHV + tempNum;
                        }
                    }

                }
            } 
            // A missing key starts at 5000 and does not receive the offline sum.
            if (!PlayerPrefs.HasKey("GrowthValue")) {
                PlayerPrefs.SetInt("GrowthValue", 5000);
            }
            else {
                PlayerPrefs.SetInt("GrowthValue",  PlayerPrefs.GetInt("GrowthValue")+ tempCombine);
            }
            // Stores now as the new starting point, so the next call pays only for the time since.
            PlayerPrefs.SetInt("Offline", timeStamp);
            if (!PlayerPrefs.HasKey("GoodLuckCharm"))
            {
                PlayerPrefs.SetInt("GoodLuckCharm", 500);
            }
            else
            {
                PlayerPrefs.SetInt("GoodLuckCharm", PlayerPrefs.GetInt("GoodLuckCharm") + tempHV);
            }
            // The totals are passed to UnLinePanle as strings, and ill is activated only if
            // anything was earned.
            UnLinePanle.gvStr = tempCombine.ToString();
            UnLinePanle.hvStr = tempHV.ToString();
            if (tempHV>0 || tempCombine > 0)
                ill.SetActive(true);

        }  
       
       

        yield return null;
    } 
       

    private IEnumerator ReadPandaData() {
        LodaPandaData();
        yield return null;
    }
    private IEnumerator ReadPandaSprite()
    {
        LoadPandaSprite();
        yield return null;
    }
    
    private void LoadPandaSprite() {
        Sprite[] tempSprite = Resources.LoadAll<Sprite>("PanadaSprite/NewPanada");
        for (int i = 0; i < tempSprite.Length; i++) {
            ManyPanda.typeOfPanda.Add(tempSprite[i]);
        } 
    }
    private void LodaPandaData() { 
        // Replaces the list created in Awake with one deserialized by LitJson from dataText.
        pandaDatas = JsonMapper.ToObject<List<PandaData>>(dataText.text);
    } 
     
}
