/*
 * Each test gets a fresh World. Statics left by an earlier test are cleared, a GameServer listens
 * on a free loopback port, and the menu scene and prefabs are registered with Host before any test
 * code runs. Tests then call StartLogin or Enter and read the game through Menu, Module and
 * Player. Dispose stops the server, and test parallelization is off because these statics are
 * shared.
 */
using System;
using System.Net;
using System.Net.Sockets;
using cn.sharesdk.unity3d;
using GameServerStandIn;
using netpackage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays Unity's part for a test: the server stand-in on a free loopback port, the login scene as
/// LoginManager starts it, and the main menu's panels and prefabs as the scene and asset files hold them.
/// </summary>
public abstract class World : IDisposable
{
    public const string Adult = "000000199001010000";
    /// <summary>
    /// Minor puts the date ten years before today, as yyyyMMdd, after six zeros.
    /// </summary>
    public static readonly string Minor = "000000" + DateTime.Today.AddYears(-10).ToString("yyyyMMdd") + "0000";

    protected readonly GameServer Server = new GameServer();
    protected LoginWindowManager Login;
    protected ShareSDK Sdk;
    readonly int port;

    protected World()
    {
        Host.Reset();
        HttpTools.instance = null;
        MainMenuManager.menu = null;
        ZENLELIA.gameManager = null;
        ZENLELIA.playerManager = null;
        // Binding port 0 lets the operating system pick a free port, and the probe is stopped so
        // the server can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server.Start(port);
        Host.RegisterScene("mainmenu", BuildMenu);
        // Prefabs that the panels load by path under Prefabs/.
        Prefab<FriendDataContr>("friendData");
        Prefab<HeadContr>("head");
        Prefab<AchievementContr>("achievement");
        Prefab<MailContr>("mail");
        Prefab<NoticeContr>("notice");
        Prefab<StoreRoleContr>("storeRole");
        Prefab<StoreRoleSkinContr>("storeSkin");
        Prefab<StoreWeaponContr>("storeWeapon");
        Prefab<RoleContr>("role");
        Prefab<WeaponContr>("weapon");
        // The skin row prefab has a frame as child 0 and a button with an Image as child 1, the
        // order the warehouse test relies on.
        var skin = new GameObject("skin");
        new GameObject("frame").transform.SetParent(skin.transform);
        var button = new GameObject("button");
        button.AddComponent<Button>();
        button.AddComponent<Image>();
        button.transform.SetParent(skin.transform);
        Host.Register("Prefabs/skin", skin);
        // Characters carry their renderer on child 1 and guns on child 0.
        for (int i = 1; i <= 3; i++) Model("Characters/character_" + i, 1);
        for (int i = 1; i <= 2; i++) Model("Guns/weapon_" + i, 0);
    }

    public void Dispose() => Server.Stop();

    protected static MainMenuManager Menu => MainMenuManager.menu;

    /// <summary>
    /// Works only after login has created the game manager.
    /// </summary>
    protected static T Module<T>() where T : GameModule => ZENLELIA.gameManager.m_gameModuleManager.GetModule<T>();

    protected static RoleBean Player => Module<AccountModule>().GetPlayerData();

    protected void StartLogin()
    {
        // The login URL points at the local server on the probed port.
        Login = Program.LoadLoginScene("http://127.0.0.1:" + port);
        Sdk = UnityEngine.Object.FindObjectOfType<ShareSDK>();
    }

    /// <summary>A new visitor gives a real name and reaches the main menu.</summary>
    protected void Enter(string idNumber = Adult)
    {
        StartLogin();
        Login.VisitorLogin();
        Login.IDTxt.text = idNumber;
        Login.nameTxt.text = "访客";
        Login.OnRealName();
        Host.Click(Login.confirmBtn);
        // Waits until the main menu scene has set MainMenuManager.menu, then runs one more frame.
        Assert.True(Host.RunUntil(() => Menu != null));
        Host.Frame();
    }

    protected static T Open<T>(string panel) where T : Component
    {
        Menu.OpenPanelByName(panel);
        foreach (Transform child in Menu.transform)
            if (child.name == panel) return child.GetComponent<T>();
        // Returns null when no panel child has that name.
        return null;
    }

    protected static T Row<T>(Transform panel, int index) where T : Component => panel.GetChild(index).GetComponent<T>();

    static void BuildMenu()
    {
        var menu = Host.Load<MainMenuManager>(false);
        menu.mainWindow = Host.Load<MainWindow>();
        Panel<Transform>(menu, "Home");
        Panel<FriendWindow>(menu, "Friend");
        Panel<MailWindow>(menu, "Mail");
        Panel<StoreWindow>(menu, "Store");
        Panel<WareHouseWindow>(menu, "WareHouse");
        Panel<SetWindow>(menu, "Set");
        // PlayerInfo gets three show slots, and each is given a frame and an Image icon.
        foreach (Transform slot in Panel<PlayerInfoWindow>(menu, "PlayerInfo", 3).showList)
        {
            new GameObject("frame").transform.SetParent(slot);
            var icon = new GameObject("icon");
            icon.transform.SetParent(slot);
            icon.AddComponent<Image>();
        }
        var video = Panel<VideoWindow>(menu, "Video", 3);
        video.moviePlayerSlider = video.slider.gameObject.AddComponent<MoviePlayerSlider>();
        // Each reward button is moved into a frame with an Image, whose enabled state the reward
        // test reads.
        foreach (Button reward in video.rewardList)
        {
            var frame = new GameObject("frame");
            frame.AddComponent<Image>();
            frame.transform.SetParent(video.transform);
            reward.transform.SetParent(frame.transform);
        }
        // The menu is activated only after all panels are attached.
        menu.gameObject.SetActive(true);
    }

    static T Panel<T>(MainMenuManager menu, string name, int items = 2) where T : Component
    {
        // Home needs no component, so it is a plain GameObject's Transform. Other panels are
        // loaded inactive, with items passed on to Host.Load.
        T panel = typeof(T) == typeof(Transform) ? (T)(Component)new GameObject().transform : Host.Load<T>(false, items);
        panel.gameObject.SetActive(false);
        panel.name = name;
        panel.transform.SetParent(menu.transform);
        return panel;
    }

    static void Prefab<T>(string name) where T : Component => Host.Register("Prefabs/" + name, Host.Load<T>(false).gameObject);

    /// <summary>A model whose child at index holds the renderer that the windows skin.</summary>
    static void Model(string path, int index)
    {
        // The name is the part after the first slash, so Characters/character_2 becomes
        // character_2. Parts 0 to index are added, and only the last one gets the Renderer.
        var model = new GameObject(path.Substring(path.IndexOf('/') + 1));
        for (int i = 0; i <= index; i++)
        {
            var part = new GameObject("part" + i);
            part.transform.SetParent(model.transform);
            if (i == index) part.AddComponent<Renderer>();
        }
        Host.Register(path, model);
    }
}
