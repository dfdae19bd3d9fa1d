// Plays Unity's part for the login scene, and no more: builds the scene's objects, clicks visitor
// login (giving a real name when asked), runs frames until the main menu is built, and prints the header.
using System;
using cn.sharesdk.unity3d;
using netpackage;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.RegisterScene("mainmenu", () =>
        {
            var menu = Host.Load<MainMenuManager>(false);
            menu.mainWindow = Host.Load<MainWindow>();
            menu.gameObject.SetActive(true);
        });
        var window = LoadLoginScene(args[0]);
        window.loginBtn.onClick.AddListener(window.VisitorLogin);
        Host.Click(window.loginBtn);
        if (window.IDPanel.activeSelf)
        {
            Console.WriteLine("real name asked");
            window.IDTxt.text = "000000199001010000";
            window.nameTxt.text = "访客";
            window.OnRealName();
            Host.Click(window.confirmBtn);
        }
        if (!Host.RunUntil(() => MainMenuManager.menu != null))
        {
            Console.WriteLine("no main menu: " + window.txt[0].text + window.txt[1].text);
            return;
        }
        Host.Frame();
        MainWindow header = MainMenuManager.menu.mainWindow;
        Console.WriteLine("main menu: " + header.nickNameTxt.text + ", gold " + header.goldTxt.text + ", diamond " + header.diamondTxt.text
            + ", level " + header.levelTxt.text + ", experience " + header.experienceTxt.text + ", new mail " + header.mailTip.activeSelf);
    }

    /// <summary>The login scene's objects as the scene file holds them, started for one frame.</summary>
    public static LoginWindowManager LoadLoginScene(string serverUrl)
    {
        var http = Host.Load<HttpTools>(false);
        http.serverUrl = serverUrl;
        http.gameObject.SetActive(true);
        Host.Load<ShareSDK>();
        Host.Load<MobSDK>();
        var window = Host.Load<LoginWindowManager>();
        foreach (GameObject panel in new[] { window.IDPanel, window.TipPanel, window.LodingPanel, window.explainPanel })
            panel.SetActive(false);
        var login = Host.Load<LoginManager>(false);
        login.loginWindowManager = window;
        window.loginManager = login;
        login.gameObject.SetActive(true);
        Host.Frame();
        return window;
    }
}
