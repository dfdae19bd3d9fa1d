/*
 * Builds share content with fixed text, image, title and link and sends it to WeChat through the
 * ShareSDK instance found in the scene. Awake must run first, since it finds that instance and
 * subscribes ShareResultHandler to its shareHandler event.
 */
using cn.sharesdk.unity3d; //导入命名空间
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShareURL : MonoBehaviour
{
    private ShareSDK shareSdk;
    private MobSDK mobsdk;
    void Awake()
    {
        shareSdk = FindObjectOfType<ShareSDK>();
        mobsdk = FindObjectOfType<MobSDK>();
        shareSdk.shareHandler += ShareResultHandler;
    }
    public void OnClickShare()
    {
        ShareContent content = new ShareContent();
        content.SetText("快来和我一起玩！");
        content.SetImageUrl("http://ww3.sinaimg.cn/mw690/be159dedgw1evgxdt9h3fj218g0xctod.jpg");//网络图片
        content.SetTitle("吉动友人会");
        content.SetUrl("http://game.example");
        content.SetShareType(4);
        shareSdk.ShareContent(PlatformType.WeChat, content);
    }
    private void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
    }
}
