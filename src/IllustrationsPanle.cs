/*
 * Builds and fills an illustration grid of panda tiers. Start instantiates 50 entries under this
 * panel. It then fills entry i with the tier-(i+1) sprite and a label built from the tier number
 * and the PandaData Name, for every index below the stored "level" progress. OnEnable refills the
 * entries each time the panel is shown. Closing plays a sound, shrinks Illustr and notifies the
 * Main panel through SendMessage.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
public class IllustrationsPanle : MonoBehaviour {
    string route = "PanadaSprite/";
    public Button Close;
    public GameObject Illustr;
    private GameObject mainPanle;
    void Start () {
        Close.onClick.AddListener(CloseFun);

        // The coroutine has no yield before its loop, so all 50 entries exist before
        // Showllustrations runs on the next line.
        StartCoroutine(LoadIllustrations());
        Showllustrations();
        GetComponent<GridLayoutGroup>().enabled = false;
        mainPanle = GameObject.Find("Main");
    }
    void OnEnable() {
        Showllustrations();
    }
    void Showllustrations() {
        for (int i=0;i< transform.childCount; i++) {
            // Example: with "level" at 3, entries 0 to 2 show tiers 1 to 3 and the rest keep their
            // prefab look.
            if (i< PlayerPrefs.GetInt("level")) {
                transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("PanadaSprite/NewPanada/level"+(i+1));
                transform.GetChild(i).GetChild(1).GetComponent<Text>().text = (i + 1)+"阶 " + PandaDataRead.pandaDatas[i].Name;
            }
        }
    }


    void CloseFun() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        SingletonWithObj<AnimManager>.Instance().FromSmallToBig( Illustr,0.0f ,0.3f, false);
        GetComponent<GridLayoutGroup>().enabled = false;
        mainPanle.GetComponent<MainPanle>().SendMessage("CloseIllustrationsCallback");
    }

    public void Place() {
        RectTransform _RectTransform = gameObject.GetComponent<RectTransform>();
        _RectTransform.localPosition = new Vector3(0, 0, 0);
    }

    private IEnumerator LoadIllustrations() {
        for (int i = 0; i < 50; i++) {
            GameObject Go = Instantiate(Resources.Load("PandaIllustration") as GameObject);
            Go.transform.SetParent(transform);
            Go.transform.localScale = Vector3.one;
        }
        yield return null;
    }
    
}
