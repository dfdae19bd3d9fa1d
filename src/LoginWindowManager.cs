/*
 * Drives the login screen: it starts a login through AccountModule, shows the outcome in a shared
 * tip panel and, on success, loads the mainmenu scene in the background behind a progress bar.
 * Init must run first, because it fetches AccountModule, subscribes LoginResult to LoginEvent and
 * hooks up the ShareSDK callbacks. A WeChat login runs OnAuthClick, then AuthResultHandler, then
 * GetUserInfoResultHandler, which finally calls Login; guest logins go straight to AccountModule.
 * The shadow overlay covers the screen while a request is pending, and the tip panel's confirm
 * button is rewired for each message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using cn.sharesdk.unity3d;
using LitJson;

public class LoginWindowManager : MonoBehaviour
{
    public LoginManager loginManager;
    public GameObject IDPanel;
    public InputField nameTxt;
    public InputField IDTxt;
    public GameObject TipPanel;
    public Text tipText;
    public Text[] txt;
    public Button confirmBtn;
    public Button loginBtn;

    public GameObject LodingPanel;
    public Image slider;

    public GameObject shadow;
    public GameObject explainPanel;

    /// <summary>
    /// 账号模块
    /// </summary>
    private AccountModule accountModule;

    /// <summary>
    /// 异步加载场景的操作
    /// </summary>
    private AsyncOperation AsyncOp;

    /// <summary>
    /// 加载进度
    /// </summary>
    private float loadPro;

    private ShareSDK shareSdk;
    private MobSDK mobsdk;
    public Text logTxt;

    #region 游戏账号登录
    /// <summary>
    /// 游戏登录时调用
    /// </summary>
    public void Init()
    {
        // Removing the handler before adding it keeps a single LoginResult subscription even if
        // Init is called more than once.
        accountModule = loginManager.m_gameModuleManager.GetModule<AccountModule>();
        accountModule.LoginEvent -= LoginResult;
        accountModule.LoginEvent += LoginResult;

        Debug.Log(ConvertDateTimeToLong(System.DateTime.Now));
        #region 微信登录
        shareSdk = FindObjectOfType<ShareSDK>();
        mobsdk = FindObjectOfType<MobSDK>();
        shareSdk.shareHandler += ShareResultHandler;
        shareSdk.authHandler += AuthResultHandler;
        shareSdk.showUserHandler += GetUserInfoResultHandler;
        // Submits a granted result for the SDK's privacy-policy consent.
        mobsdk.submitPolicyGrantResult(true);
        #endregion
        shadow.SetActive(false);
    }

    private void Update()
    {
        if (AsyncOp != null)
        {
            loadPro = AsyncOp.progress;
        }

        // While allowSceneActivation is off, Unity's progress stops at 0.9 until activation is
        // allowed, so 0.9 is treated as finished.
        if (loadPro >= 0.9f)
        {
            loadPro = 1;
        }
        // Lerp with t = deltaTime closes a fraction of the remaining gap each frame, about 1.7
        // percent at 60 frames per second. The bar therefore eases toward its target instead of
        // jumping.
        slider.fillAmount = Mathf.Lerp(slider.fillAmount, loadPro, 1 * Time.deltaTime);
        // Once the bar is nearly full it is snapped to 1 and the held scene is allowed to
        // activate, which is what switches to mainmenu.
        if (slider.fillAmount > 0.99f)
        {
            slider.fillAmount = 1;
            AsyncOp.allowSceneActivation = true;
        }
    }
    #endregion

    #region 服务器返回信息
    /// <summary>
    /// 临时游客登录
    /// </summary>
    public void TempLogin()
    {
        // Logs in with a fixed account string and an empty name and ID, then blocks the login
        // button for 10 seconds, after which resetBtn enables it again and hides the shadow.
        accountModule.Login("visitor-TEMP_ACCOUNT_PLACEHOLDER", "", "");
        loginBtn.interactable = false;
        Invoke("resetBtn", 10);
    }

    /// <summary>
    /// 游戏账号登录
    /// </summary>
    /// <param name="openID"></param>
    /// <param name="name"></param>
    /// <param name="ID"></param>
    public void Login(string openID, string name, string ID)
    {
        accountModule.Login(openID, name, ID);
        // Covers the screen while the request is pending; LoginResult hides the cover again on
        // failure outcomes.
        shadow.SetActive(true);
    }

    /// <summary>
    /// 重置按钮
    /// </summary>
    public void resetBtn()
    {
        loginBtn.interactable = true;
        shadow.SetActive(false);
    }

    /// <summary>
    /// 游客登录(帐号由deviceUniqueIdentifier + 时间戳构成,存储于本地)
    /// </summary>
    public void VisitorLogin()
    {
        string acct = "";
        // The first guest login builds an account from the device identifier plus the current
        // seconds value and stores it in PlayerPrefs. Later runs reuse that account, so the device
        // keeps one guest account as long as the key remains.
        if (!PlayerPrefs.HasKey("account"))
        {
            acct = "visitor-" + SystemInfo.deviceUniqueIdentifier + ConvertDateTimeToLong(DateTime.Now);
            PlayerPrefs.SetString("account", acct);
        }
        else
        {
            acct = PlayerPrefs.GetString("account");
        }
        shadow.SetActive(true);
        accountModule.Login(acct, "visitor", SystemInfo.deviceUniqueIdentifier);
        // After 5 seconds, resetBtn hides the shadow and enables the login button again, whether
        // or not a result has arrived.
        Invoke("resetBtn", 5);
    }

    /// <summary>
    /// 转换时间戳
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private long ConvertDateTimeToLong(DateTime time)
    {
        // Converting the epoch to local time lets it be subtracted from a local DateTime such as
        // DateTime.Now. The cast drops the fractional part, so the result is whole seconds since
        // the Unix epoch.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (long)(time - startTime).TotalSeconds;
    }

    /// <summary>
    /// 服务器返回消息
    /// </summary>
    /// <param name="state"></param>
    private void LoginResult(loginState state)
    {
        // The version check runs before the state switch, so any mismatch with the reported
        // version shows the update prompt and no other outcome is handled. The prompt's confirm
        // button opens the store page.
        if (accountModule.version != Application.version)
        {
            TipPanel.SetActive(true);
            tipText.text = "更新";
            txt[0].text = "已发布新版本，";
            txt[1].text = "请跳转到应用商店进行更新。";
            confirmBtn.onClick.RemoveAllListeners();
            confirmBtn.onClick.AddListener(OnOpenUrl);
            shadow.SetActive(false);
            return;
        }
        switch (state)
        {
            case loginState.success:
                // The load starts with activation held back, so the scene stays hidden until
                // Update has filled the progress bar.
                AsyncOp = SceneManager.LoadSceneAsync("mainmenu");
                AsyncOp.allowSceneActivation = false;
                LodingPanel.SetActive(true);
                shadow.SetActive(true);
                break;
            case loginState.fail:
                TipPanel.SetActive(true);
                tipText.text = "登录";
                txt[0].text = "登陆失败，";
                txt[1].text = "请重试。";
                loginBtn.interactable = true;
                confirmBtn.onClick.RemoveAllListeners();
                confirmBtn.onClick.AddListener(OnCloseTip);
                shadow.SetActive(false);
                break;
            // Opens the panel whose name and ID fields OnRealName submits.
            case loginState.ID:
                IDPanel.SetActive(true);
                shadow.SetActive(false);
                break;
            case loginState.time:
                TipPanel.SetActive(true);
                tipText.text = "系统提示";
                txt[0].text = "请在8：00-22：00";
                txt[1].text = "之间游玩本游戏。";
                loginBtn.interactable = true;
                confirmBtn.onClick.RemoveAllListeners();
                confirmBtn.onClick.AddListener(OnCloseTip);
                shadow.SetActive(false);
                break;
            case loginState.duration:
                TipPanel.SetActive(true);
                tipText.text = "系统提示";
                txt[0].text = "您今日的游戏时长已超时，";
                txt[1].text = "请明日再玩！";
                loginBtn.interactable = true;
                confirmBtn.onClick.RemoveAllListeners();
                confirmBtn.onClick.AddListener(OnCloseTip);
                shadow.SetActive(false);
                break;
            // An under-age result only opens the explanation panel and leaves the shadow and the
            // login button as they are.
            case loginState.underAge:
                explainPanel.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 实名认证
    /// </summary>
    public void OnRealName()
    {
        // RealName returns its result directly. The confirm button then either loads mainmenu
        // through OnClickSuccess or reopens the ID panel through OnClickFail.
        if (accountModule.RealName(IDTxt.text, nameTxt.text))
        {
            TipPanel.SetActive(true);
            IDPanel.SetActive(false);
            tipText.text = "实名认证成功";
            txt[0].text = "恭喜您通过认证，";
            txt[1].text = "祝您游戏愉快！";
            confirmBtn.onClick.RemoveAllListeners();
            confirmBtn.onClick.AddListener(OnClickSuccess);
        }
        else
        {
            TipPanel.SetActive(true);
            IDPanel.SetActive(false);
            tipText.text = "实名认证失败";
            txt[0].text = "您输入得身份信息不符，";
            txt[1].text = "请重新认证。";
            confirmBtn.onClick.RemoveAllListeners();
            confirmBtn.onClick.AddListener(OnClickFail);
        }
    }

    /// <summary>
    /// 确定后加载场景
    /// </summary>
    public void OnLoginConfirm()
    {
        AsyncOp = SceneManager.LoadSceneAsync("mainmenu");
        AsyncOp.allowSceneActivation = false;
        LodingPanel.SetActive(true);
        shadow.SetActive(true);
    }

    /// <summary>
    /// 认证成功
    /// </summary>
    public void OnClickSuccess()
    {
        // Unlike OnLoginConfirm, this leaves the shadow as it is.
        AsyncOp = SceneManager.LoadSceneAsync("mainmenu");
        AsyncOp.allowSceneActivation = false;
        LodingPanel.SetActive(true);
    }

    /// <summary>
    /// 认证失败
    /// </summary>
    public void OnClickFail()
    {
        IDPanel.SetActive(true);
        TipPanel.SetActive(false);
    }

    /// <summary>
    /// 关闭认证界面
    /// </summary>
    public void OnCloseID()
    {
        IDPanel.SetActive(false);
        shadow.SetActive(false);
    }

    /// <summary>
    /// 关闭提示界面
    /// </summary>
    public void OnCloseTip()
    {
        TipPanel.SetActive(false);
    }

    /// <summary>
    /// 打开最新的游戏
    /// </summary>
    public void OnOpenUrl()
    {
        Application.OpenURL("https://www.taptap.com/app/APP_ID_PLACEHOLDER");
    }

    private void OnDisable()
    {
        // Pairs with the subscription made in Init, so a disabled window no longer receives login
        // results.
        accountModule.LoginEvent -= LoginResult;
    }
    #endregion

    #region 第三方登录
    /// <summary>
    /// 分享结果
    /// </summary>
    /// <param name="reqID"></param>
    /// <param name="state"></param>
    /// <param name="type"></param>
    /// <param name="result"></param>
    private void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Only writes the outcome to logTxt; sharing has no effect on the login flow.
        if (state == ResponseState.Success)
        {
            logTxt.text = MiniJSON.jsonEncode(result);
        }
        else if (state == ResponseState.Fail)
        {
            logTxt.text = "fail! error code = " + result["error_code"] +
            "; error msg = " + result["error_msg"];
        }
        else if (state == ResponseState.Cancel)
        {
            logTxt.text = "cancel !";
        }
    }

    /// <summary>
    /// 微信登录授权按钮
    /// </summary>
    public void OnAuthClick()
    {
        // Starts the WeChat chain: a successful authorization calls GetUserInfo, and that call's
        // callback performs the game login.
        shareSdk.Authorize(PlatformType.WeChat);
    }

    /// <summary>
    /// 第三方登录授权回调
    /// </summary>
    /// <param name="reqID"></param>
    /// <param name="state"></param>
    /// <param name="type"></param>
    /// <param name="result"></param>
    private void AuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            logTxt.text = "authorize success !";
            // Requests the profile for the same platform; the shadow stays up until
            // GetUserInfoResultHandler finishes.
            shareSdk.GetUserInfo(type);
            
        }
        else if (state == ResponseState.Fail)
        {
            logTxt.text = "fail! error code = " + result["error_code"] +
            "; error msg = " + result["error_msg"];
            // Failure and cancellation end the chain, so the overlay is cleared here.
            shadow.SetActive(false);
        }
        else if (state == ResponseState.Cancel)
        {
            logTxt.text = "cancel !";
            shadow.SetActive(false);
        }
        
    }

    /// <summary>
    /// 获取个人信息回调
    /// </summary>
    /// <param name="reqID"></param>
    /// <param name="state"></param>
    /// <param name="type"></param>
    /// <param name="result"></param>
    private void GetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            // Only WeChat profiles go on to a game login; a success from any other platform is
            // ignored.
            if (type == PlatformType.WeChat)
            {
                logTxt.text = MiniJSON.jsonEncode(result);

                // The openid becomes the account, the nickname becomes the display name and the
                // device identifier is passed as the ID argument, all read from the returned
                // Hashtable.
                Login(result["openid"].ToString(), result["nickname"].ToString(), SystemInfo.deviceUniqueIdentifier);
                shadow.SetActive(true);
            }
        }
        else if (state == ResponseState.Fail)
        {
            logTxt.text = "fail! error code = " + result["error_code"] +
            "; error msg = " + result["error_msg"];
            shadow.SetActive(false);
        }
        else if (state == ResponseState.Cancel)
        {
            logTxt.text = "cancel !";
            shadow.SetActive(false);
        }
    }
    #endregion
}
