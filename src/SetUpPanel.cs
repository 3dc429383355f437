/*
 * Drives a settings panel. Start looks up child widgets by hierarchy path, wires their click
 * handlers and finds the scene's Setting object. The open buttons show the example or about
 * sub-panel with an animation, and the effect toggle silences or restores audio. The close button
 * animates the panel away, moves Setting after a delay, hides both sub-panels and re-enables
 * Setting's Button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SetUpPanel : MonoBehaviour
{
    private Button _ExampleBtn;
    private Button _EffectOnBtn;
    private Button _EffectOffBtn;
    private Button _AboutBtn;
    private Button _ExitBtn;
    private Button _CloseexBtn;
    private Button _CloseabBtn;
    private Button _Closesetbtn;
    private Button _Effect;
    private Image _ExamplePanel;
    private Image _AboutPanel;
    private Image _EffectonImg;
    private Image _EffectoffImg;
    public GameObject _TipsPanel;
    /// <summary>
    /// Shared handle to the last constructed instance, assigned in the constructor and read through
    /// Instant.
    /// </summary>
    private static SetUpPanel instant;
    public static SetUpPanel Instant {
        get { return instant; }
        set { SetUpPanel.instant = value; }
    }
    string route = "PanadaSprite/";
    /// <summary>
    /// Found by name in Start; ClosesetbtnMar moves it and re-enables its Button, so Start must
    /// have run first.
    /// </summary>
    private GameObject Setting;
    private SetUpPanel() {
        instant = this;
    }
    // Use this for initialization
    void Start()
    {
        FindAssembly();
        AddEventListening();
        Setting = GameObject.Find("Setting");
        // Hiding the off indicator leaves the on indicator showing, which matches isbool starting
        // out false.
        _EffectOffBtn.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Resolves each control by path under this transform; if a child is renamed or moved, Find
    /// returns null and GetComponent throws.
    /// </summary>
    void FindAssembly() {
        _ExampleBtn = transform.Find("ExampleBtn").GetComponent<Button>();
        _EffectOnBtn = transform.Find("EffecTips/EffectOnBtn").GetComponent<Button>();
        _EffectOffBtn = transform.Find("EffecTips/EffectOffBtn").GetComponent<Button>();
        _AboutBtn = transform.Find("AboutBtn").GetComponent<Button>();
        _ExitBtn = transform.Find("ExitBtn").GetComponent<Button>();
        _CloseexBtn = transform.Find("ExamplePanel/ExampleTips/CloseexBtn").GetComponent<Button>();
        _CloseabBtn = transform.Find("AboutPanel/CloseabBtn").GetComponent<Button>();
        _Closesetbtn = transform.Find("TitleTips/Closesetbtn").GetComponent<Button>();
        _ExamplePanel = transform.Find("ExamplePanel").GetComponent<Image>();
        _AboutPanel = transform.Find("AboutPanel").GetComponent<Image>();
        _EffectonImg = transform.Find("EffecTips/EffectOnBtn").GetComponent<Image>();
        _EffectoffImg = transform.Find("EffecTips/EffectOffBtn").GetComponent<Image>();
        // Only this EffecTips Button gets a listener; the two child buttons serve as indicators
        // that EffectMar swaps.
        _Effect = transform.Find("EffecTips").GetComponent<Button>();
    }
    void AddEventListening() {
        _ExampleBtn.onClick.AddListener(() => ExampleBtnMar());
        _AboutBtn.onClick.AddListener(() => AboutBtnMar());
        _ExitBtn.onClick.AddListener(() => ExitBtnMar());
        _CloseexBtn.onClick.AddListener(() => CloseexBtnMar());
        _CloseabBtn.onClick.AddListener(() => CloseabBtnMar());
        _Closesetbtn.onClick.AddListener(() => ClosesetbtnMar());
        _Effect.onClick.AddListener(() => EffectMar());
    }
    void ExampleBtnMar() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);        
        _ExamplePanel.gameObject.SetActive(true);
        AnimManager.Instance().FromSmallToBig(_ExamplePanel.gameObject, 1, 0.3f, false);
    }
    /// <summary>
    /// Effect state, where false means effects are on; EffectMar flips it before acting.
    /// </summary>
    bool isbool;
    void EffectMar() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);    
        // Example: the first click flips false to true, so the off indicator shows, OffAudio runs
        // and every AudioSource on RainPrefab2D is disabled; the second click reverses all of
        // this.
        isbool = !isbool;
        if (isbool) {          
            _EffectOnBtn.gameObject.SetActive(false);
            _EffectOffBtn.gameObject.SetActive(true);
            AudioPlayContent.Instant.OffAudio();
            // RainPrefab2D is looked up by name on every click and must exist in the scene.
            AudioSource[] Rain = GameObject.Find("RainPrefab2D").GetComponents<AudioSource>();
            for (int i = 0; i < Rain.Length; i++)
                Rain[i].enabled = false;
        } else {
            _EffectOnBtn.gameObject.SetActive(true);
            _EffectOffBtn.gameObject.SetActive(false);
            AudioPlayContent.Instant.OnAudio();
            AudioSource[] Rain = GameObject.Find("RainPrefab2D").GetComponents<AudioSource>();
            for (int i = 0; i < Rain.Length; i++)
                Rain[i].enabled = true;
        }
    }
    void AboutBtnMar() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);       
        _AboutPanel.gameObject.SetActive(true);
        AnimManager.Instance().FromSmallToBig(_AboutPanel.gameObject, 1, 0.3f, false);        
        // The static text is set before the tips object is activated, because TipsPanle reads it
        // in OnEnable.
        TipsPanle.tipText = "点击屏幕返回";
        _TipsPanel.SetActive(true);
    }
    void ExitBtnMar() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        Application.Quit();
    }
    void CloseexBtnMar() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        // Same call as opening but with 0 instead of 1; this method leaves the panel active, and
        // only CloseOtherTips deactivates it.
        AnimManager.Instance().FromSmallToBig(_ExamplePanel.gameObject, 0, 0.3f, false);
    }
    void CloseabBtnMar() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);      
        AnimManager.Instance().FromSmallToBig(_AboutPanel.gameObject, 0, 0.3f, false);
    }

    void ClosesetbtnMar() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        AnimManager.Instance().FromSmallToBig(gameObject, 0, 0.3f, false);
        // Invoke finds the method by its name string, so renaming CloseseSetting means changing
        // this string too; the move starts 0.2 s after the close animation is requested.
        Invoke("CloseseSetting", 0.2f);
        CloseOtherTips();
        Setting.GetComponent<Button>().enabled = true;
    }
    void CloseseSetting() {
        // Tweens Setting over 0.3 s to 50 units right of and 50 below its current local position,
        // so (100, 200) ends at (150, 150).
        Setting.gameObject.GetComponent<RectTransform>().DOLocalMove(new Vector3(Setting.transform.localPosition.x+50, Setting.transform.localPosition.y-50, 0), 0.3f);
    }
    /// <summary>
    /// Public so other code can hide both sub-panels; ClosesetbtnMar also calls it when the
    /// settings panel closes.
    /// </summary>
    public void CloseOtherTips() {
        _ExamplePanel.gameObject.SetActive(false);
        _AboutPanel.gameObject.SetActive(false);
    }
}
