/*
 * Shows the hourly-reward prompt: MainPanle calls its Show methods by SendMessage, and each one
 * reveals one of three children under LevelUp (amount text, bear image or full-seat text), hides
 * the other two and slides LevelUp in. Pressing the panel's own Button slides LevelUp out to the
 * left.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayFunsPanle : MonoBehaviour
{
    private Button _Sure;
    private Text _Value_txt;
    private Text _Full_txt;
    private GameObject _Bear_img;
    private GameObject _LevelUp;
    private void Awake()
    {
        // The Button sits on this object itself, so a press anywhere on the panel dismisses it.
        _Sure = gameObject.GetComponent<Button>();
        // Paths are relative to this object, so LevelUp and its three children must exist when
        // Awake runs.
        _Value_txt = transform.Find("LevelUp/Value_txt").gameObject.GetComponent<Text>();
        _Bear_img = transform.Find("LevelUp/Bear_img").gameObject;
        _LevelUp = transform.Find("LevelUp").gameObject;
        _Full_txt = transform.Find("LevelUp/Full_txt").gameObject.GetComponent<Text>();
        _Sure.onClick.AddListener(SureOnClick);
    }
    private void SureOnClick()
    {
        SingletonWithObj<AnimManager>.Instance().FromLeftToRight(_LevelUp, 1000f, 0.3f, true, new Vector3(-1000f, 0, 0),gameObject);
    }
    public void ShowObtainValue(string value)
    {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.OCLOCK);
        _Value_txt.gameObject.SetActive(true);
        _Bear_img.gameObject.SetActive(false);
        _Full_txt.gameObject.SetActive(false);

        _Value_txt.text = value;
        // Expects "amount_Type": "120_GrowthValue" shows 120 with the growth icon; another type
        // keeps the previous icon, and a value without '_' throws.
        string[] valueSplit = value.Split('_');
        _Value_txt.text = valueSplit[0];
        if (valueSplit[1] == "GoodLuckCharm")
        {
            _Value_txt.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("NewRes/GoodLuckCharm");
        }
        if (valueSplit[1] == "GrowthValue")
        {
            _Value_txt.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("NewRes/GrowthValue");
        }
        //显示
        SingletonWithObj<AnimManager>.Instance().FromLeftToRight(_LevelUp,0f,0.3f,false, transform.position);

    }
    public void ShowSeatFull(string value)
    {
        _Full_txt.gameObject.SetActive(true);
        _Value_txt.gameObject.SetActive(false);
        _Bear_img.gameObject.SetActive(false);

        _Full_txt.text = value;
        _Full_txt.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("NewRes/GrowthValue");

        //显示
        SingletonWithObj<AnimManager>.Instance().FromLeftToRight(_LevelUp, 0f, 0.3f, false, transform.position);
    }
    /// <summary>
    /// Private, yet SendMessage still reaches it; the sprite follows the stored level, while only
    /// the label uses bearName.
    /// </summary>
    void ShowObtainBear(string bearName)
    {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.OCLOCK);
        _Bear_img.gameObject.SetActive(true);
        _Value_txt.gameObject.SetActive(false);
        _Full_txt.gameObject.SetActive(false);

        _Bear_img.GetComponent<Image>().sprite = Resources.Load<Sprite>("PanadaSprite/NewPanada/level" + PlayerPrefs.GetInt("level").ToString());
        _Bear_img.transform.Find("Bear_txt").GetComponent<Text>().text = bearName;

        SingletonWithObj<AnimManager>.Instance().FromLeftToRight(_LevelUp, 0f, 0.3f, false, transform.position);
    }

}
