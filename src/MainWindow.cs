/*
 * Keeps the main screen's player panel and mail badge up to date. Init fetches the account and
 * mail modules, subscribes UpdateInfo and UpdateMail to their events, and runs both once so the
 * panel is filled straight away. OnDestroy removes both subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainWindow : MonoBehaviour
{
    /// <summary>
    /// 昵称
    /// </summary>
    public Text nickNameTxt;

    /// <summary>
    /// 金币
    /// </summary>
    public Text goldTxt;

    /// <summary>
    /// 钻石
    /// </summary>
    public Text diamondTxt;

    /// <summary>
    /// 等级
    /// </summary>
    public Text levelTxt;

    /// <summary>
    /// 经验值
    /// </summary>
    public Text experienceTxt;

    /// <summary>
    /// 头像
    /// </summary>
    public Image headImage;

    public Image levelSlider;
    

    /// <summary>
    /// 账号模块
    /// </summary>
    private AccountModule accountModule;

    /// <summary>
    /// 邮件模块
    /// </summary>
    private MailModule mailModule;

    /// <summary>
    /// 邮件图标
    /// </summary>
    public GameObject mailTip;

    public void Init()
    {
        accountModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<AccountModule>();
        mailModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<MailModule>();

        accountModule.UpdateInfoEvent += UpdateInfo;
        mailModule.openMail += UpdateMail;
        UpdateInfo();
        UpdateMail(null);
    }

    /// <summary>
    /// 更新玩家数据
    /// </summary>
    private void UpdateInfo()
    {
        RoleBean role = accountModule.GetPlayerData();
        nickNameTxt.text = role.Nickname;
        headImage.sprite =  Resources.Load<Sprite>("UI/Head/head_" + role.Faceid);
        goldTxt.text = role.Gold + "";
        diamondTxt.text = role.Diamond + "";
        // The displayed level adds initLevel to the stored level, while the experience table below
        // is indexed by the stored level alone.
        levelTxt.text = (role.Level+accountModule.initLevel) + "";
        int levelExperience = ZENLELIA.gameManager.m_gameModuleManager.GetModule<LevelModule>().levelExperienceList[role.Level];
        experienceTxt.text = role.Experience + "/" + levelExperience;
        // Casting to float avoids integer division: 30 out of 120 experience gives a fill of 0.25
        // instead of 0.
        levelSlider.fillAmount = (float)role.Experience / (float)levelExperience;
    }

    /// <summary>
    /// 更新邮件提示
    /// </summary>
    /// <param name="data"></param>
    private void UpdateMail(MailData data)
    {
        // The mail argument is ignored. The badge shows whenever MailModule still reports unread
        // mail, and this is rechecked each time any mail is opened.
        mailTip.SetActive(ZENLELIA.gameManager.m_gameModuleManager.GetModule<MailModule>().IsUnread());
    }

    private void OnDestroy()
    {
        accountModule.UpdateInfoEvent -= UpdateInfo;
        mailModule.openMail -= UpdateMail;
    }

    
}
