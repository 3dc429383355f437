/*
 * Stand-in for the ShareSDK plug-in (cn.sharesdk.unity3d), a share service: no network and no WeChat
 * here, so a share is written as a line and answered at once, Success where its image file exists.
 */
using System.Collections;
using LitJson;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat }
    public enum ResponseState { Success, Fail, Cancel }
    public enum ContentType { Image, App }

    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareContent
    {
        internal readonly Hashtable fields = new Hashtable();
        public void SetText(string text) => fields["text"] = text;
        public void SetImagePath(string path) => fields["imagePath"] = path;
        public void SetTitle(string title) => fields["title"] = title;
        public void SetUrl(string url) => fields["url"] = url;
        public void SetComment(string comment) => fields["comment"] = comment;
        public void SetShareType(ContentType type) => fields["shareType"] = type.ToString();
    }

    public class ShareSDK : MonoBehaviour
    {
        public EventHandler shareHandler;
        int reqID;

        /// <summary>
        /// Only the first platform is used, WeChat when the array is null, and x and y are ignored,
        /// so the share goes out at once; the plug-in instead shows a platform menu for the user to
        /// pick from.
        /// </summary>
        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y) =>
            Share(platforms == null ? PlatformType.WeChat : platforms[0], content);

        public void ShowShareContentEditor(PlatformType platform, ShareContent content) => Share(platform, content);

        // Nobody is signed in.
        public Hashtable GetAuthInfo(PlatformType platform) => null;

        void Share(PlatformType platform, ShareContent content)
        {
            var f = content.fields;
            Debug.Log($"share to {platform}: {f["title"]} | {f["text"]} | {f["url"]} | {f["imagePath"]}");
            var path = f["imagePath"] as string;
            bool ok = path != null && System.IO.File.Exists(path);
            var result = ok ? new Hashtable(f) { ["platform"] = platform.ToString() } : new Hashtable { ["msg"] = "image not found: " + path };
            shareHandler?.Invoke(++reqID, ok ? ResponseState.Success : ResponseState.Fail, platform, result);
        }
    }

    public class MiniJSON
    {
        public static string jsonEncode(object json) => JsonMapper.ToJson(json);
    }
}
