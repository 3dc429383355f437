/*
 * Displays two static strings: each enable copies gvStr and hvStr into the GV and HV labels, and
 * clicking the panel's own Button plays the button sound and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnLinePanle : MonoBehaviour
{

    [HideInInspector]
    public static string gvStr;
    [HideInInspector]
    public static string hvStr;
    public Text GV;
    public Text HV;
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => CloseUnLinePanle());
    }
    private void OnEnable()
    {
        GV.text = gvStr;
        HV.text = hvStr;
    }
    void CloseUnLinePanle() {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
    }
}
