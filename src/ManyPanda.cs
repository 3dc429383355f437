/*
 * Drives one draggable panda on a slot grid. Dragging follows the pointer and shows a recycle
 * hint. On release, the last trigger contact decides whether the panda swaps, merges with an
 * equal-level panda, moves to an empty slot, or is recycled for growth value. Slot levels are
 * stored in PlayerPrefs under each slot's name, with 0 meaning empty, and Content.hasPanda mirrors
 * occupancy. While placed, timers add GrowthValue every second on "Finish" slots and GoodLuckCharm
 * every 30 seconds, with floating text and a bounce.
 */
using UnityEngine; 
using System.Collections.Generic; 
using DG.Tweening;  
using UnityEngine.UI;  
using UnityEngine.EventSystems;  
public class ManyPanda : Panda, IDragHandler, IEndDragHandler {  
    /// <summary>
    /// Filled with every sprite under PanadaSprite/NewPanada by PandaDataRead.LoadPandaSprite.
    /// </summary>
    public  static List<Sprite> typeOfPanda = new List<Sprite>();
    RectTransform rt;
    private Vector3 newPosition; 
    private GameObject replacedGameObject;
    private int earnTextValue;
    /// <summary>
    /// Seconds counted since the last earnings pop-up; reset when the pop-up fires.
    /// </summary>
    private ushort timeCount=0; 
    private GameObject _SyntheticEffects; 
    /// <summary>
    /// Merges are attempted only below this level.
    /// </summary>
    private int maxNumbert = 50;
    private MainPanle mainPanle; 
   
    private GameObject Earn; 
    private Text Earn_txt;
    private  Transform GrowthUp;
    private GameObject EffectRecycling;
    private GameObject PandaGroup;
    void Start () { 
        Earn=transform.Find("Earn").gameObject; 
        Earn_txt = Earn.GetComponent<Text>(); 
        EffectRecycling = GameObject.Find("EffectRecycling");
        GrowthUp = GameObject.Find("GrowthUp").transform;
        PandaGroup = GameObject.Find("PandaGroup"); 
        mainPanle = GameObject.Find("Main").GetComponent<MainPanle>();
        _SyntheticEffects = transform.Find("SyntheticEffects").gameObject;
        // Level must already be set when Start runs, because the label and sprite are taken from
        // it here.
        transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Level.ToString(); 
        transform.GetComponent<Image>().sprite= Resources.Load<Sprite>("PanadaSprite/NewPanada/level" + Level);
        rt = transform.GetComponent<RectTransform>();
        ReturnLevel(); 
        // Both timers run for the object's whole life; each method checks the parent slot's tag to
        // decide whether to pay.
        InvokeRepeating("EarningsPerSecond", 1.0f, 1.0f);  
        InvokeRepeating("EarnCombooPerThirtySecond", 30, 30);
    } 
    void OnTriggerStay2D(Collider2D col) {
        // Holds the collider from the latest stay callback; OnEndDrag acts on it, and leaving
        // clears it so that a drop in open space snaps back.
        replacedGameObject = col.gameObject; 
    }
    void OnTriggerExit2D(Collider2D col) {
        replacedGameObject = null;
    }
    public void OnDrag(PointerEventData eventData) {
        //改变图片的位置
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, Input.mousePosition, eventData.enterEventCamera, out newPosition);
        transform.position = newPosition;
        // Moves the parent slot to the end of its siblings so the dragged panda draws above the
        // others.
        transform.parent.SetAsLastSibling();
        DragRecycling(); 
    }
    void DragRecycling() {
        // The recycle value is half of RebackEnergy by integer division: RebackEnergy 7 gives 3.
        int reback = (int)MainPanle.jsonData[Level - 1]["RebackEnergy"]/2;
        string tip = "Lv "+ Level+"_ "+"回收可获得"+ reback;
        mainPanle.SendMessage("HiddenAddBtn");
        mainPanle.SendMessage("ShowReBack", tip);
    }
    void DragRecyclingEnd() { 
            mainPanle.SendMessage("ShowAddBtn"); 
        mainPanle.SendMessage("HiddenReBack");
    }
    void PandaPos( ) {
       if(transform.parent.tag =="Finish"){ 
            Earn_txt.color = new Color32(194,248,83,255); 
        }
       else if(transform.parent.tag == "Exile") { 
            Earn_txt.color=new Color32(0,209,226,255); 
        }
    }
     
     
    //松开鼠标
    public void OnEndDrag(PointerEventData eventData) {
        if (replacedGameObject != null) {

            // Dispatch on what lies under the panda: "Player" is another panda, "Recovery"
            // recycles it, "Exile" is an exile slot and "Finish" is a grid slot.
            switch (replacedGameObject.tag) {
                case "Player":
                    PandaAndPanda(false);
                    break;
                case "Recovery":
                    PandaAndRecovery(); 
                    break;
                case "Exile":
                    PandaAndExile();
                    break;
                case "Finish":
                    PandaAndEmpty(); 
                    break;
                default:
                    break;
            }
        }
        else
        {
            transform.localPosition = Vector3.zero;
        }
        // Runs after every drop, whichever branch ran; it then sends ShowAddBtn and HiddenReBack
        // and lets the Map re-sort.
        ReturnLevel();   
        DragRecyclingEnd();
        PandaGroup.GetComponent<Map>().SendMessage("DragEndSort");
    }
    void PandaAndExile() {
        // An occupied exile slot is handled as a panda-on-panda drop with isFirst true, where the
        // slot's first child is the panda.
        if (replacedGameObject.transform.GetComponent<Content>().hasPanda)
            PandaAndPanda(true);
        else {
            // Clears the old slot key before reparenting, then writes Level under the new slot's
            // name, so each slot keeps one key.
            PlayerPrefs.SetInt(transform.parent.name, 0);
            transform.parent.GetComponent<Content>().hasPanda = false;
            replacedGameObject.GetComponent<Content>().hasPanda = true;
            transform.SetParent(replacedGameObject.transform);
            transform.position = replacedGameObject.transform.position;
            PlayerPrefs.SetInt(transform.parent.name, Level);
        } 
    } 
    void PandaAndRecovery() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.OCLOCK); 
        // Destroy takes effect at the end of the frame, so transform.parent is still readable in
        // the lines after it.
        transform.parent.GetComponent<Content>().hasPanda = false; 
        PlayerPrefs.SetInt("GrowthValue", PlayerPrefs.GetInt("GrowthValue")+ PandaDataRead.pandaDatas[Level-1].RebackEnergy /2);
        Destroy( transform.gameObject );
        PlayerPrefs.SetInt(transform.parent.name, 0);
        // Plays the currency-collect effect with 50 items flying toward GrowthUp.
        EffectRecycling.GetComponent<UICurrencyCollect>().BoombToCollectCurrency(50, GrowthUp.position);
    }
    void PandaAndPanda(bool isFirst) {
        if (replacedGameObject != null) { 
            // When isFirst is true, replacedGameObject is an exile slot and the panda to compare
            // is its first child; when false, it is the panda itself.
            if (isFirst) {
                if (Level == replacedGameObject.transform.GetChild(0).GetComponent<ManyPanda>().Level) {
                    // Both checks run at level 11: the tip text is set and, because 11 is below
                    // maxNumbert, CombinePanda still runs.
                    if(Level == 11)
                    {
                        TipsPanle.tipText = "当前已经是最高阶，请留意后续更新!" ; 
                    }
                    if(Level< maxNumbert)
                    {
                        CombinePanda();
                    }
                    else
                    {
                        // At maxNumbert or above, the panda only snaps back to its slot.
                        NullEvent();
                    }
                   
                }
                else {
                    ChangePanda();
                }
            }
            else {
                if(Level == replacedGameObject.GetComponent<ManyPanda>().Level)
                {
                    if (Level == 11)
                    {
                        TipsPanle.tipText = "当前已经是最高阶，请留意后续更新!";
                    }
                    if (Level < maxNumbert)
                    {
                        CombinePanda();
                    }
                    else
                    {
                        NullEvent();
                    }
                }
                else {
                    ChangePanda();
                }
            } 
        }
        else {
            NullEvent();
        } 
    }

    void CombinePanda() {
        // The cost is read from pandaDatas[Level], which is the next level's entry because entries
        // sit at level minus one. Example: merging two level 3 pandas needs the CombineCount of
        // the level 4 entry.
        if(PlayerPrefs.GetInt("GoodLuckCharm")>=PandaDataRead.pandaDatas[Level].CombineCount){
            // A merge happens only when both pandas sit on Finish slots; otherwise the pair is
            // swapped.
            if(transform.parent.tag=="Finish" && replacedGameObject.transform.parent.tag == "Finish"){
                PlayerPrefs.SetInt(transform.parent.name, 0);
                // The target slot stays occupied, so its hasPanda stays true and only its stored
                // level rises; this panda's old slot is freed.
                PlayerPrefs.SetInt(replacedGameObject.transform.parent.name, Level + 1);
                PlayerPrefs.SetInt("GoodLuckCharm", PlayerPrefs.GetInt("GoodLuckCharm") - PandaDataRead.pandaDatas[Level].CombineCount); 
                transform.parent.GetComponent<Content>().hasPanda = false;
                transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("PanadaSprite/NewPanada/level" + (Level + 1));
                // The sprite is loaded for Level + 1 before the increment, so the label and the
                // sprite both show the new level.
                Level++;

                transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Level.ToString();
                transform.SetParent(replacedGameObject.transform.parent);
                transform.localPosition = Vector3.zero;   
                transform.DOScale(new Vector3(1.4f, 1.2f, 1.4f), 0.2f).OnComplete(() =>
                {
                    transform.DOScale(new Vector3(1.3f, 1.0f, 1.0f), 0.1f);
                });
                // A new highest level updates the "level" progress key, which also widens the
                // filled entries in the illustration grid, and calls MainPanle.LevelUp.
                if (PlayerPrefs.GetInt("level") < Level)
                {
                    PlayerPrefs.SetInt("level", Level);
                    GameObject.Find("Main").GetComponent<MainPanle>().LevelUp();
                    AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.COMBINENEW);
                }
                else
                {
                    AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.COMBINE);
                }
                // This panda takes over the target slot, so the other panda is removed.
                Destroy( replacedGameObject ) ;
                 _SyntheticEffects.gameObject.SetActive(true); 
                Invoke("CloseAin", 1.0f);

            } else {
                ChangePanda(); 
            }
        } else {
            // Not enough charms: the panda snaps back, a tip is shown and the not-enough sound
            // plays.
            NullEvent();
            TipsPanle.tipText = "幸运符不足!";
            GameObject.Find("Main").GetComponent<MainPanle>().Tips();
            AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.NOTENOUGH);
        }
    }

    void ChangePanda() {
        // From an exile slot, the swap is made with the panda inside it rather than with the slot.
        if (replacedGameObject.tag == "Exile")
            replacedGameObject = replacedGameObject.transform.GetChild(0).gameObject;
        Transform transformTemp = transform.parent;
        // Parents are swapped through a saved reference, then both levels are written under the
        // new slot names; occupancy flags need no change because both slots stay full.
        transform.SetParent(replacedGameObject.transform.parent);
        replacedGameObject.transform.SetParent(transformTemp);
        transform.localPosition = Vector3.zero;
        replacedGameObject.transform.localPosition = Vector3.zero;
        PlayerPrefs.SetInt(transform.parent.name , Level); 
        PlayerPrefs.SetInt(replacedGameObject.transform.parent.name, replacedGameObject.GetComponent<ManyPanda>().Level);
    }
    void NullEvent() {
        transform.localPosition = Vector3.zero;
    }

    void PandaAndEmpty() {
        PlayerPrefs.SetInt(transform.parent.name, 0);
        // The level is stored under the dropped-on object's own name, since that object is the
        // slot itself.
        PlayerPrefs.SetInt(replacedGameObject.transform.name, Level);
        Transform transformTemp = transform.parent;
        transform.SetParent(replacedGameObject.transform);
        transform.localPosition = Vector3.zero;
        // Occupancy flags are updated only when the old parent carries a Content component.
        if (transformTemp.GetComponent<Content>() != null) {
            transformTemp.GetComponent<Content>().hasPanda = false;
            replacedGameObject.GetComponent<Content>().hasPanda = true;
        }
    }
   
    void ReturnLevel() {
        // Appends the level of every occupied PandaGroup slot to PandaDataRead.getValueList; this
        // method does not clear the list, so each call adds another full set.
        GameObject map = GameObject.Find("PandaGroup");
        int count = map.transform.childCount;
        for (int i = 0; i < count; i++){
            if (map.transform.GetChild(i).GetComponent<Content>().ReturnChildLevel() > 0){
                PandaDataRead.getValueList.Add(map.transform.GetChild(i).GetComponent<Content>().ReturnChildLevel());
            }
        }
    }


    void EarningsPerSecond() { 
        // Only pandas on Finish slots earn growth, and the amount per second is the level's
        // Recommend value.
        if (transform.parent.tag == "Finish") {
            earnTextValue += PandaDataRead.pandaDatas[Level-1].Recommend;
            PlayerPrefs.SetInt("GrowthValue",PlayerPrefs.GetInt("GrowthValue")+PandaDataRead.pandaDatas[Level - 1].Recommend);
            timeCount++;
            // A fresh roll from 2 to 7 is made each second, so the pop-up comes at an uneven pace:
            // timeCount 3 against a roll of 2 fires it and resets the count.
            if(timeCount>Random.Range(2, 8)) { 
                timeCount = 0;
               EarningsPerFiveSecond();
            }
        }
    }
    void EarningsPerFiveSecond() {
        // Shows the growth collected since the last pop-up, then clears the tally and hides the
        // text after two seconds.
        if (transform.parent.tag != "Exile") { 
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).GetComponent<Text>().text = "+"+earnTextValue.ToString();
            PandaPos();
            Earn.GetComponent<TextMove>().SendMessage("TextMoved", Earn_txt); 
            transform.DOScale(new Vector3(1.4f, 1.1f, 1.1f), 0.1f).OnComplete(() =>
            {
                transform.DOScale(new Vector3(1.3f, 1.0f, 1.0f), 0.1f);
            });
            
            earnTextValue = 0;
            Invoke("HiddleText",2.0f);
            AudioPlayContent.Instant.PlayAudioBG((int)AudioPlayContent.AudioArray.ONLINE);
        }
    } 
    void EarnCombooPerThirtySecond() {
        // A roll from 1 to 10; a value below 5 gives 4 chances in 10.
        int temp = Random.Range(1, 11);
        // Exile slots always pay charms every 30 seconds, with the floating text and the bounce;
        // other slots pay only on the 4-in-10 roll and skip the text move and the bounce.
        if (transform.parent.tag == "Exile") {
            int temp1 = RandomReran(PandaDataRead.pandaDatas[Level - 1].BombooMin, PandaDataRead.pandaDatas[Level - 1].BombooMax);
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).GetComponent<Text>().text = "+" + temp1.ToString();
                PandaPos();
                Earn.GetComponent<TextMove>().SendMessage("TextMoved", Earn_txt);
                transform.DOScale(new Vector3(1.4f, 1.1f, 1.1f), 0.1f).OnComplete(() =>
                {
                    transform.DOScale(new Vector3(1.3f, 1.0f, 1.0f), 0.1f);
                });
                PlayerPrefs.SetInt("GoodLuckCharm", PlayerPrefs.GetInt("GoodLuckCharm") + temp1);
                earnTextValue = 0;
                Invoke("HiddleText", 2.0f);
                AudioPlayContent.Instant.PlayAudioBG((int)AudioPlayContent.AudioArray.ONLINE);

        }
        else {
            if (temp < 5) {
                int temp2 = RandomReran(PandaDataRead.pandaDatas[Level - 1].BombooMin, PandaDataRead.pandaDatas[Level - 1].BombooMax);
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(0).GetComponent<Text>().text = "+" + temp2.ToString();
                PlayerPrefs.SetInt("GoodLuckCharm", PlayerPrefs.GetInt("GoodLuckCharm") + temp2);
                earnTextValue = 0;
                Invoke("HiddleText", 2.0f);
                AudioPlayContent.Instant.PlayAudioBG((int)AudioPlayContent.AudioArray.ONLINE);
            }
        }
    }

    void HiddleText() {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    int  RandomReran( int min,int max) {
        // Unity's integer Random.Range excludes max, so adding 1 makes the range inclusive: min 2
        // and max 5 give 2 to 5.
        return Random.Range(min, max+1); 
    }
    void CloseAin() {
        _SyntheticEffects.gameObject.SetActive(false); 
    }
}
