/*
 * Toggles the settings panel when the Android back key or the B key is pressed.
 */
using UnityEngine;

public class BackManager : MonoBehaviour
{
    public GameObject _Seting;
    private bool isbool;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if ((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.B) )
        {
            // Each press flips the state, and closing the panel also asks SetUpPanel to close its
            // other tip windows.
            isbool = !isbool;
            if (isbool)
            {
                _Seting.SetActive(true);
            }
            else
            {
                _Seting.SetActive(false);
                SetUpPanel.Instant.CloseOtherTips();
            }
        }
    }
}
