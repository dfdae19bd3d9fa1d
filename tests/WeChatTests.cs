/*
 * Checks the WeChat path of the login scene through the ShareSDK object it creates. A signed-in
 * account fills in the player, a failed authorization shows its error, and sharing sends an
 * invitation to WeChat. The failing test sets no openid.
 */
using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;
using Xunit;

public class WeChatTests : World
{
    [Fact]
    public void WeChatAccountLogsIn()
    {
        StartLogin();
        Sdk.openid = "wx-openid-1";
        Sdk.nickname = "微信玩家";
        Login.OnAuthClick();
        Assert.Contains("wx-openid-1", Login.logTxt.text);
        Assert.Equal("微信玩家", Player.Nickname);
        Assert.True(Login.IDPanel.activeSelf);
    }

    [Fact]
    public void FailedAuthorizationShowsItsMessage()
    {
        StartLogin();
        // The shadow overlay is switched on first so the test can show that the failure hides it.
        Login.shadow.SetActive(true);
        Login.OnAuthClick();
        Assert.Equal("fail! error code = 1; error msg = not signed in", Login.logTxt.text);
        Assert.False(Login.shadow.activeSelf);
        Assert.Null(Player);
    }

    [Fact]
    public void ShareHandsTheInvitationToWeChat()
    {
        StartLogin();
        Sdk.openid = "wx-openid-1";
        Hashtable shared = null;
        PlatformType platform = 0;
        // The handler captures the platform and the data of the share request for the assertions
        // below.
        Sdk.shareHandler += (id, state, type, data) => { shared = data; platform = type; };
        Host.Load<ShareURL>().OnClickShare();
        Assert.Equal(PlatformType.WeChat, platform);
        Assert.Equal("快来和我一起玩！", shared["text"]);
        Assert.Equal("吉动友人会", shared["title"]);
        Assert.Equal("http://game.example", shared["url"]);
        Assert.Equal(4, shared["type"]);
        Assert.NotNull(shared["imageUrl"]);
    }
}
