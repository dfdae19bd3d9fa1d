/*
 * Shows a profile window for either the local player or a friend, chosen by the account module's
 * infoType string: "mine" selects the player's own data, and any other value is parsed as a friend
 * id. OnEnable fills the main view each time the window opens. The head and achievement subviews
 * are rebuilt from prefabs when opened, and they share the curWindow state that Close uses to step
 * back. Head picking goes through OnClickHead, which records chouseId, before onClickChangeBtn
 * asks the account module to apply it, and refresh events from the achievement module repaint the
 * badge slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PlayerInfoWindow : MonoBehaviour
{
    public GameObject main;
    public GameObject head;
    public GameObject achievement;
    public GameObject achievemetTip;
    /// <summary>
    /// Badge slots: each needs a child 0 that is shown along with the badge and a child 1 whose
    /// Image holds the badge sprite.
    /// </summary>
    public List<Transform> showList;
    public Transform achievementPanel;
    public Transform headPanel;

    public InputField nameTxt;
    public Text levelTxt;
    public Text expTxt;
    public Text IDTxt;
    public Text KDATxt;
    public Text firstTxt;
    public Text tenTxt;
    public Text praiseTxt;
    public Text experienceTxt;
    public Image levelSlider;
    public Image headImg;
    public Button headBtn;
    public Button headPanelBtn;
    public Button achievementBtn;
    public Button praiseBtn;
    /// <summary>
    /// Replaced by the module's achievementDic on every OnEnable; OpenAchievementPanel builds one
    /// item per entry.
    /// </summary>
    private Dictionary<int, AchievementData> achievementList = new Dictionary<int, AchievementData>();

    private windowEnum curWindow;
    private AccountModule accountModule;
    private FriendModule friendModule;
    private AchievementModule achievementModule;
    private FriendInfo friendInfo;
    /// <summary>
    /// Ids from GetAlreadyAchievement, fetched again on each enable and each refresh event.
    /// </summary>
    private List<int> getAchivList;


    void Awake()
    {
        nameTxt.onEndEdit.AddListener(ChangeName);
        accountModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<AccountModule>();
        friendModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<FriendModule>();
        achievementModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<AchievementModule>();
        // The handler stays subscribed from Awake until OnDestroy, so refreshes also reach the
        // window while it is inactive.
        achievementModule.refresh += RefreshAchievement;
    }

    void OnDestroy()
    {
        achievementModule.refresh -= RefreshAchievement;
    }

    void OnEnable()
    {
        // Every open starts on the main view, whatever subview was showing when the window was
        // last disabled.
        main.SetActive(true);
        head.SetActive(false);
        achievement.SetActive(false);
        curWindow = windowEnum.main;

        achievementList = achievementModule.achievementDic;
        getAchivList = achievementModule.GetAlreadyAchievement();
        achievemetTip.SetActive(achievementModule.HaveReward());
        // Any value other than "mine" must parse as an int, or int.Parse throws a FormatException
        // before the friend's data is shown.
        if (accountModule.infoType == "mine")
        {
            ShowAchievementList(getAchivList);
            RoleBean data = accountModule.GetPlayerData();
            nameTxt.text = data.Nickname;
            // The shown level adds initLevel to the stored level, while the experience table below
            // is indexed by the stored level: Level 2 with initLevel 1 shows Lv.3 and reads
            // levelExperienceList[2].
            levelTxt.text = "等级：" + (data.Level + accountModule.initLevel);
            expTxt.text = "Lv." + (data.Level + accountModule.initLevel);
            IDTxt.text = "ID：" + data.Displayid;
            KDATxt.text = "杀敌/死亡：" + data.Killcount + "/" + data.Deathcount;
            firstTxt.text = "第一名率：" + data.Championcount + "%";
            tenTxt.text = "前十名率：" + data.Wincount + "%";
            praiseTxt.text = "" + data.Praisecount;
            headBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Head/head_" + accountModule.GetPlayerData().Faceid);
            int levelExperience = ZENLELIA.gameManager.m_gameModuleManager.GetModule<LevelModule>().levelExperienceList[data.Level];
            experienceTxt.text = data.Experience + "/" + levelExperience;
            // The cast to float keeps the ratio fractional: 150 experience of 300 gives a fill of
            // 0.5, where integer division would give 0.
            levelSlider.fillAmount = (float)(data.Experience) / levelExperience;
            // Only the owner may change the head or open achievements, and praising one's own
            // profile is disabled.
            headBtn.interactable = achievementBtn.interactable = true;
            praiseBtn.interactable = false;
        }
        else
        {
            // friendInfo is kept for OnClickPraise, which needs the friend's Displayid and praise
            // count.
            friendInfo = friendModule.GetFriendInfoById(int.Parse(accountModule.infoType));
            ShowAchievementList(friendInfo.Achievement);
            nameTxt.text = friendInfo.Nickname;
            levelTxt.text = "等级：" + (friendInfo.Level + accountModule.initLevel);
            expTxt.text = "Lv." + (friendInfo.Level + accountModule.initLevel);
            IDTxt.text = "ID：" + friendInfo.Displayid;
            KDATxt.text = "杀敌/死亡：" + friendInfo.Killcount + "/" + friendInfo.Deathcount;
            firstTxt.text = "第一名率：" + friendInfo.Championcount + "";
            tenTxt.text = "前十名率：" + friendInfo.Wincount + "";
            praiseTxt.text = "" + friendInfo.Praisecount;
            headBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Head/head_" + friendInfo.Faceid);
            int levelExperience = ZENLELIA.gameManager.m_gameModuleManager.GetModule<LevelModule>().levelExperienceList[friendInfo.Level];
            experienceTxt.text = friendInfo.Experience + "/" + levelExperience;
            levelSlider.fillAmount = (float)(friendInfo.Experience) / levelExperience;
            headBtn.interactable = achievementBtn.interactable = false;
            // Praise stays available unless the friend record has Ispraised equal to 1.
            praiseBtn.interactable = friendInfo.Ispraised == 1 ? false : true;
        }
    }

    void RefreshAchievement()
    {
        achievemetTip.SetActive(achievementModule.HaveReward());
        getAchivList = achievementModule.GetAlreadyAchievement();
        ShowAchievementList(getAchivList);
    }

    /// <summary>
    /// Fills at most three slots, newest first: with ids [4,7,9,2] the slots show 2, 9, 7. Three or
    /// fewer fill in list order, and slots beyond the count are hidden.
    /// </summary>
    void ShowAchievementList(List<int> list)
    {
        if (list.Count > 3)
        {
            for (int j = 0; j < 3; j++)
            {
                int i = list.Count - 1 - j;
                showList[j].GetChild(0).gameObject.SetActive(true);
                showList[j].GetChild(1).gameObject.SetActive(true);
                showList[j].GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Achievement/achievement_" + list[i]);
            }
        }
        else
        {
            // Walks every slot, not only the filled ones, so badges left from a longer earlier
            // list are hidden.
            for (int i = 0; i < showList.Count; i++)
            {
                showList[i].GetChild(0).gameObject.SetActive(i < list.Count);
                showList[i].GetChild(1).gameObject.SetActive(i < list.Count);
                if (i < list.Count) showList[i].GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Achievement/achievement_" + list[i]);
            }
        }
    }
    void ChangeName(string name)
    {
        // On a rejected name the field falls back to the stored nickname instead of keeping the
        // rejected text.
        if (!accountModule.ChangeName(nameTxt.text))
        {
            nameTxt.text = accountModule.GetPlayerData().Nickname;
        }
    }

    public void Close()
    {
        switch (curWindow)
        {
            case windowEnum.main:
                // Leaving a friend's profile resets infoType to "mine" so the next open shows the
                // player's own profile, then switches to the "Friend" panel.
                if (accountModule.infoType != "mine")
                {
                    accountModule.infoType = "mine";
                    MainMenuManager.menu.OpenPanelByName("Friend");
                }
                else
                {
                    MainMenuManager.menu.OpenPanelByName("Home");
                }
                break;
            case windowEnum.head:
                head.SetActive(false);
                main.SetActive(true);
                achievement.SetActive(false);
                curWindow = windowEnum.main;
                break;
            case windowEnum.achievement:
                head.SetActive(false);
                main.SetActive(true);
                achievement.SetActive(false);
                break;
        }
    }

    public void OpenHeadPanel()
    {
        curWindow = windowEnum.head;
        head.SetActive(true);
        main.SetActive(false);
        achievement.SetActive(false);
        // The change button starts disabled until OnClickHead selects a head other than the
        // current one.
        headPanelBtn.interactable = false;
        headImg.sprite = Resources.Load<Sprite>("UI/Head/head_" + accountModule.GetPlayerData().Faceid);

        // Destroy is deferred to the end of the frame, so childCount and the child indexes stay
        // stable while this loop walks them.
        for (int i = 0; i < headPanel.childCount; i++)
        {
            Destroy(headPanel.GetChild(i).gameObject);
        }
        int headCount = ZENLELIA.gameManager.m_gameModuleManager.GetModule<PlayerModule>().GetHeadCount();
        for (int i = 0; i < headCount; i++)
        {
            GameObject item = Instantiate(Resources.Load<GameObject>("Prefabs/head"), headPanel);
            item.GetComponent<HeadContr>().Init(i, OnClickHead);
        }
        RectTransform rect = headPanel.GetComponent<RectTransform>();
        // Three heads per row at 179.1 units each: 8 heads need 3 rows, 537.3 units.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, (Mathf.Ceil((float)headCount / 3)) * 179.1f);
    }

    public void OpenAchievementPanel()
    {
        curWindow = windowEnum.head;
        head.SetActive(false);
        main.SetActive(false);
        achievement.SetActive(true);

        for (int i = 0; i < achievementPanel.childCount; i++)
        {
            Destroy(achievementPanel.GetChild(i).gameObject);
        }

        foreach (KeyValuePair<int, AchievementData> data in achievementList)
        {
            GameObject item = Instantiate(Resources.Load<GameObject>("Prefabs/achievement"), achievementPanel);
            item.GetComponent<AchievementContr>().Init(data.Value, achievementModule);
        }
        RectTransform rect = achievementPanel.GetComponent<RectTransform>();
        // Three achievements per row at 160.9 units each: 7 achievements need 3 rows, 482.7 units.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, Mathf.Ceil((float)achievementList.Count / 3) * 160.9f);
    }

    public void OnClickPraise()
    {
        if (friendModule.PraiseFriend(friendInfo.Displayid))
        {
            // The count is drawn as the friend's stored count plus one; friendInfo itself is left
            // unchanged.
            praiseTxt.text = "" + (friendInfo.Praisecount + 1);
            praiseBtn.interactable = false;
        }
    }
    /// <summary>
    /// Head id picked in the head panel; written by OnClickHead and passed to ChangeHead by
    /// onClickChangeBtn.
    /// </summary>
    int chouseId;
    void OnClickHead()
    {
        // The clicked object's name serves both as the sprite suffix and, through int.Parse, as
        // the head id, so each head item must be named by its numeric id.
        string temp = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        headImg.sprite = Resources.Load<Sprite>("UI/Head/head_" + temp);
        chouseId = int.Parse(temp);
        headPanelBtn.interactable = accountModule.GetPlayerData().Faceid == int.Parse(temp) ? false : true;
    }

    public void onClickChangeBtn()
    {
        // On success the change button is disabled again and the main view's head button shows the
        // new head; on failure nothing changes.
        if (accountModule.ChangeHead(chouseId))
        {
            headPanelBtn.interactable = false;
            headBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Head/head_" + chouseId);
        }
    }

    /// <summary>
    /// Close treats main as leaving the window and any other value as a subview that returns to
    /// main.
    /// </summary>
    private enum windowEnum
    {
        main = 0,
        head = 1,
        achievement = 2
    }
}
