/*
 * Shows the level-up card for the player's stored level and lets the player dismiss it or share it
 * through ShareSDK. OnEnable fills the card from the "level" preference and slides it in. The OK
 * button and a successful share both run CloseUI, which slides the card back out. Share captures
 * the screen, builds a ShareContent and hands it to the ShareSDK component found in Awake, with
 * OnShareResultHandler registered as the callback. The other handlers follow the same success,
 * fail and cancel pattern and only log.
 */
using cn.sharesdk.unity3d;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class LevelUpPanle : MonoBehaviour
{
    public Image player;
    public Button share;
    public Button ok;
    public ShareSDK ssdk;
    private GameObject playFunsPanle;
    private GameObject mainPanle;
    private GameObject Oclock;
    private GameObject _HourReward;
    /// <summary>
    /// Caches scene objects by name and wires the two buttons; each Awake adds one listener per
    /// button.
    /// </summary>
    private void Awake()
    {
        _HourReward = GameObject.Find("HourReward");
        playFunsPanle = GameObject.Find("PlayFunsPanle");
        mainPanle = GameObject.Find("Main");
        Oclock = GameObject.Find("PlayFuns");
        // Replaces any Inspector-assigned ShareSDK with the one on this same GameObject, so Share
        // and MyCaptureScreen need the component to sit here.
        ssdk = gameObject.GetComponent<ShareSDK>();
        share.onClick.AddListener(Share);
        ok.onClick.AddListener(CloseUI);
    }
    void OnEnable()
    {
        // Level N loads sprite "levelN" and reads pandaDatas entry N-1, so the stored level must
        // be at least 1 and within the table; level 3 reads index 2.
        player.sprite = Resources.Load<Sprite>("PanadaSprite/NewPanada/level" + PlayerPrefs.GetInt("level").ToString());
        player.transform.GetChild(0).GetComponent<Text>().text = PandaDataRead.pandaDatas[PlayerPrefs.GetInt("level")- 1].Name;
        // Slides the LevelUp child in from offset 0 over 0.3 seconds each time the panel is
        // enabled.
        SingletonWithObj<AnimManager>.Instance().FromLeftToRight(transform.Find("LevelUp").gameObject, 0f,0.3f, false, transform.position);
    }
    void CloseUI()
    {
        AudioPlayContent.Instant.PlayAudio((int)AudioPlayContent.AudioArray.BUTTON);
        // Slides LevelUp out toward x -1000 over 0.3 seconds, passing this panel's GameObject to
        // the animation as well.
        SingletonWithObj<AnimManager>.Instance().FromLeftToRight(transform.Find("LevelUp").gameObject,1000f,0.3f,true,new Vector3(-1000f,0,0), gameObject);
    }
    void Share()
    {
        // On mobile platforms a relative file name is written under
        // Application.persistentDataPath, which is why the image path below is built from that
        // folder.
        ScreenCapture.CaptureScreenshot("screen.png");

        ShareContent content = new ShareContent();
        content.SetText("话不多讲，如何让熊熊收益最大化");
        content.SetImagePath(Application.persistentDataPath + "/screen.png");
        content.SetTitle("熊熊进化论");
        content.SetUrl("http://app.mi.com/details?id=com.elrilio.panda&ref=search");
        content.SetShareType(ContentType.App);
        // Set before the platform list opens so the result of this share reaches
        // OnShareResultHandler.
        ssdk.shareHandler = OnShareResultHandler;
        // Only WeChat is offered in the platform list.
        PlatformType[] typeList = new PlatformType[] { PlatformType.WeChat };
        ssdk.ShowPlatformList(typeList, content, 100, 100);


    }

    /// <summary>
    /// Waits half a second, then offers the 0.png image from persistentDataPath with no platform
    /// filter and also opens the WeChat content editor for the same content.
    /// </summary>
    IEnumerator MyCaptureScreen()
    {
        yield return new WaitForSeconds(.5f);
        string imagePath = Application.persistentDataPath + "/0.png";
        ShareContent content = new ShareContent();
        content.SetText("大家快来看我可爱的小猫咪");
        content.SetImagePath(imagePath);
        content.SetTitle("猫与瞄");
        content.SetComment("猫主子分享了一张照片");
        content.SetShareType(ContentType.Image);

        ssdk.ShowPlatformList(null, content, 100, 100);
        ssdk.ShowShareContentEditor(PlatformType.WeChat, content);
    }

    #region Share Callback
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            if (result != null && result.Count > 0)
            {
                print("authorize success !Platform :" + type + "result:" + MiniJSON.jsonEncode(result));
            }
            else
            {
                print("authorize success !Platform :" + type);
            }
        }
        else if (state == ResponseState.Fail)
        {
            // On failure the result table is expected to carry "stack" and "msg" entries.
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {

        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
            print("AuthInfo:" + (ssdk.GetAuthInfo(PlatformType.WeChat) != null ? "present" : "none"));
            print("Get userInfo success !Platform :" + type);
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    /// <summary>
    /// Only a successful share closes the panel; failure and cancel just log and leave the card
    /// open.
    /// </summary>
    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {

        if (state == ResponseState.Success)
        {
            Debug.Log("share successfully - share result :");
            Debug.Log(MiniJSON.jsonEncode(result));
            print("启用share成功，share的结果：");
            print(MiniJSON.jsonEncode(result));
            CloseUI();
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            print("失败");
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
            print("取消");

        }
    }

    void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {

        if (state == ResponseState.Success)
        {
            print("get friend list result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {

        if (state == ResponseState.Success)
        {
            print("Follow friend successfully !");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }
    #endregion
}
