/*
 * Shows a tip: each time it is enabled it copies the static tipText into its Text, then hides
 * itself five seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
public class TipsPanle : MonoBehaviour
{
    [HideInInspector]
    public static string tipText;
    public Text tips;
    private void OnEnable()
    {
        tips.text = tipText;
        Invoke("CloseTipPanle", 5);
    }
    void CloseTipPanle() {        
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
    }
}
