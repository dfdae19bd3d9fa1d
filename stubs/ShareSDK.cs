// Stand-in for the WeChat sign-in and share SDK (cn.sharesdk.unity3d), not the SDK: a sign-in
// service is not rebuilt. It answers through its handlers at once, for the account the scene set.
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    /// <summary>
    /// Each answer carries the next request id, counting from 1. GetUserInfo hands back openid and
    /// nickname as its data. ShareContent's setters fill the hashtable that a share returns.
    /// jsonEncode here serialises with Json.NET.
    /// </summary>
    public enum PlatformType { WeChat = 22 }

    public enum ResponseState { Success = 1, Fail = 2, Cancel = 3 }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler showUserHandler;
        public EventHandler shareHandler;

        /// <summary>The signed-in account, set by the scene; with none, every step fails.</summary>
        public string openid;
        public string nickname;

        int reqID;

        void Answer(EventHandler handler, PlatformType type, Hashtable data)
        {
            if (string.IsNullOrEmpty(openid))
                handler?.Invoke(++reqID, ResponseState.Fail, type, new Hashtable { { "error_code", 1 }, { "error_msg", "not signed in" } });
            else
                handler?.Invoke(++reqID, ResponseState.Success, type, data);
        }

        public void Authorize(PlatformType type) => Answer(authHandler, type, new Hashtable());

        public void GetUserInfo(PlatformType type) => Answer(showUserHandler, type, new Hashtable { { "openid", openid }, { "nickname", nickname } });

        public void ShareContent(PlatformType type, ShareContent content) => Answer(shareHandler, type, content.values);
    }

    public class MobSDK : MonoBehaviour
    {
        public bool policyGranted;

        public void submitPolicyGrantResult(bool granted) => policyGranted = granted;
    }

    public class ShareContent
    {
        internal readonly Hashtable values = new Hashtable();

        public void SetText(string text) => values["text"] = text;

        public void SetImageUrl(string url) => values["imageUrl"] = url;

        public void SetTitle(string title) => values["title"] = title;

        public void SetUrl(string url) => values["url"] = url;

        public void SetShareType(int type) => values["type"] = type;
    }

    public static class MiniJSON
    {
        public static string jsonEncode(object json) => JsonConvert.SerializeObject(json);
    }
}
