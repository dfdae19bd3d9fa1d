/*
 * Checks the path from the login screen to the main menu: visitor, temporary and refused logins,
 * the new-version prompt, minors' play hours and daily allowance, and real-name checks. It then
 * checks the menu header, the settings and the MD5 helper. Where a test needs other server
 * answers, it changes Server.Data before StartLogin, and Host.RunUntil runs frames until the menu
 * appears.
 */
using netpackage;
using UnityEngine;
using Xunit;

public class LoginTests : World
{
    [Fact]
    public void VisitorAccountIsKeptAndReachesTheMainMenu()
    {
        Enter();
        Assert.Equal(1f, Login.slider.fillAmount);
        string account = PlayerPrefs.GetString("account");
        // The visitor account is stored under "account" and begins with "visitor-" and the device
        // identifier; logging in again keeps the same account and display ID.
        Assert.StartsWith("visitor-" + SystemInfo.deviceUniqueIdentifier, account);
        int displayid = Player.Displayid;

        Login.VisitorLogin();
        Assert.Equal(account, PlayerPrefs.GetString("account"));
        Assert.Equal(displayid, Player.Displayid);
        Assert.True(Login.LodingPanel.activeSelf);
    }

    [Fact]
    public void TempLoginReachesTheMainMenu()
    {
        StartLogin();
        Login.TempLogin();
        Assert.False(Login.loginBtn.interactable);
        Assert.True(Host.RunUntil(() => Menu != null));
        Assert.Equal("临时账号", Player.Nickname);
        Assert.False(Login.IDPanel.activeSelf);
    }

    [Fact]
    public void RefusedLoginShowsTheFailureTip()
    {
        StartLogin();
        // Empty credentials are refused with the failure tip, and no player is made.
        Login.Login("", "", "");
        Assert.True(Login.TipPanel.activeSelf);
        Assert.Equal("登陆失败，", Login.txt[0].text);
        Assert.Null(Player);
    }

    [Fact]
    public void NewVersionSendsThePlayerToTheStore()
    {
        // A server version of 2.0 against the default 1.0 brings up the update tip; confirming
        // opens the store address, and the menu never opens.
        Server.Data.Config.Version = "2.0";
        StartLogin();
        Login.TempLogin();
        Assert.Equal("已发布新版本，", Login.txt[0].text);
        Host.Click(Login.confirmBtn);
        Assert.EndsWith("APP_ID_PLACEHOLDER", Application.openedURL);
        Host.Frame();
        Assert.Null(Menu);
    }

    [Fact]
    public void MinorsMeetThePlayHoursTheAllowanceAndTheExplanation()
    {
        // Hours 0 to 24 allow play at any hour; a player registered with the minor ID gets the
        // explanation panel before reaching the menu.
        Server.Data.PlayFrom = 0;
        Server.Data.PlayTo = 24;
        StartLogin();
        Login.VisitorLogin();
        Login.IDTxt.text = Minor;
        Login.nameTxt.text = "少年";
        Login.OnRealName();

        Login.VisitorLogin();
        Assert.True(Login.explainPanel.activeSelf);
        Login.OnLoginConfirm();
        Assert.True(Host.RunUntil(() => Menu != null));

        // PlayTo 0 leaves no allowed hour, so the login is refused with the play-hours tip.
        Server.Data.PlayTo = 0;
        Login.VisitorLogin();
        Assert.Equal("请在8：00-22：00", Login.txt[0].text);

        Server.Data.PlayTo = 24;
        // With a daily allowance of 0 a game still starts, but once it ends the next login is
        // refused as over time.
        Server.Data.DailyMinutes = 0;
        Assert.True(Module<PlayerModule>().StartGame());
        Module<PlayerModule>().EndGame();
        Login.VisitorLogin();
        Assert.Equal("您今日的游戏时长已超时，", Login.txt[0].text);
    }

    [Fact]
    public void RealNameRefusedReopensTheIdPanel()
    {
        StartLogin();
        Login.VisitorLogin();
        Assert.True(Login.IDPanel.activeSelf);
        // A refused ID hides the ID panel behind the failure tip; confirming brings the panel
        // back, and the player's ID number stays empty.
        Login.IDTxt.text = "000000199013400000";
        Login.nameTxt.text = "访客";
        Login.OnRealName();
        Assert.Equal("实名认证失败", Login.tipText.text);
        Assert.False(Login.IDPanel.activeSelf);
        Host.Click(Login.confirmBtn);
        Assert.True(Login.IDPanel.activeSelf);
        Assert.True(string.IsNullOrEmpty(Player.Idnumber));
    }

    [Fact]
    public void HeaderShowsThePlayerAndFollowsChanges()
    {
        Enter();
        MainWindow header = Menu.mainWindow;
        Assert.Equal("visitor", header.nickNameTxt.text);
        Assert.Equal("UI/Head/head_0", header.headImage.sprite.name);
        Assert.Equal("1000", header.goldTxt.text);
        Assert.Equal("50", header.diamondTxt.text);
        Assert.Equal("1", header.levelTxt.text);
        Assert.Equal("0/100", header.experienceTxt.text);
        Assert.Equal(0f, header.levelSlider.fillAmount);
        Assert.True(header.mailTip.activeSelf);

        // The header updates at once: 1000 gold minus 300 is 700, and 50 diamonds plus 5 is 55.
        Module<AccountModule>().AddGoldAndDiamond(-300, 5);
        Assert.Equal("700", header.goldTxt.text);
        Assert.Equal("55", header.diamondTxt.text);
    }

    [Fact]
    public void SettingsKeepQualityAndVolumes()
    {
        Enter();
        SetWindow set = Open<SetWindow>("Set");
        Assert.Equal("1.0", set.editionTxt.text);
        Assert.True(set.high.isOn);
        // High quality is level 6 and low is level 1; the chosen level and both volumes survive
        // leaving the window and opening it again.
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        Assert.Equal(10f, set.effect.value);

        set.OnLowChanged(true);
        set.music.value = 0.3f;
        set.SetMusicVolume(set.music);
        var source = new GameObject("effect").AddComponent<AudioSource>();
        SoundManager.Instance().effectSources.Add(source);
        set.effect.value = 0.5f;
        set.SetSoundVolume(set.effect);
        Assert.Equal(0.5f, source.volume);
        Assert.Equal(0.3f, set.audioSource.volume);

        Menu.OpenPanelByName("Home");
        Open<SetWindow>("Set");
        Assert.True(set.low.isOn);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(0.3f, set.music.value);
        Assert.Equal(0.5f, set.effect.value);
    }

    [Fact]
    public void Md5GivesTheHexDigest()
    {
        // The digest is uppercase hex by default and lowercase when the second argument is false;
        // an empty input gives an empty string rather than a digest.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", HttpTools.MD5("abc"));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HttpTools.MD5("abc", false));
        Assert.Equal("", HttpTools.MD5(""));
    }
}
