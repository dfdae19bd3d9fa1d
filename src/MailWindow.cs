/*
 * Shows a scrolling list in mailPanel that switches between system mail and friend-application
 * notices, plus a detail view for a single mail. Both lists clear the panel's children, then
 * create one prefab per entry and raise the panel height to 151 units per entry. While enabled,
 * the window listens to MailModule's openMail event. That event opens the detail view and records
 * the mail that OnReceive will later claim.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MailWindow : MonoBehaviour
{
    /// <summary>
    /// 邮件模块
    /// </summary>
    private MailModule mailModule;

    /// <summary>
    /// 好友模块
    /// </summary>
    private FriendModule friendModule;

    /// <summary>
    /// 邮件列表
    /// </summary>
    private List<MailData> mailList;

    /// <summary>
    /// 申请列表
    /// </summary>
    private List<ApplyData> apllyList;

    public Transform tip;
    public GameObject detailPanel;

    public Button receiveBtn;
    public Text title;
    public Text mailTitle;
    public Text mailTxt;

    public Transform mailPanel;

    private RectTransform size;

    const float HEIGHT = 151f;

    private MailData curMailData;

    private void Awake()
    {
        mailModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<MailModule>();
        friendModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<FriendModule>();
        size = mailPanel.GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so each enable adds exactly one subscription.
        mailModule.openMail += OpenDetail;
        ShowMailList();
        title.text = "系统邮件";
        // Resets the title and moves the tab marker to a fixed position alongside the mail list.
        tip.localPosition = new Vector3(-358.4f, 49.1f, 0);
    }

    /// <summary>
    /// 显示邮件列表
    /// </summary>
    private void ShowMailList()
    {
        mailList = mailModule.GetMailList();

        for (int i = 0; i < mailPanel.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so the loop sees a constant childCount
            // and removes every old entry.
            Destroy(mailPanel.GetChild(i).gameObject);
        }
        if (mailList != null)
        {
            for (int i = 0; i < mailList.Count; i++)
            {
                GameObject temp = Instantiate(Resources.Load<GameObject>("Prefabs/mail"), mailPanel);
                temp.GetComponent<MailContr>().Init(mailList[i]);
            }
            // One entry per row: 4 mails need 4 × 151 = 604. The height is only ever raised, so a
            // shorter list keeps the taller panel.
            if (size.sizeDelta.y <= mailList.Count *HEIGHT)
            {
                size.sizeDelta = new Vector2(size.sizeDelta.x, mailList.Count * HEIGHT);
            }
        }
    }

    /// <summary>
    /// 查看邮件详情
    /// </summary>
    /// <param name="data"></param>
    private void OpenDetail(MailData data)
    {
        curMailData = data;
        detailPanel.SetActive(true);
        mailTitle.text = curMailData.Title;
        mailTxt.text = curMailData.Content;
        // Mail with no gold and no diamonds has nothing to claim, so the button is hidden.
        if (curMailData.Gold == 0 && curMailData.Diamond == 0)
        {
            receiveBtn.gameObject.SetActive(false);
            return;
        }
        receiveBtn.gameObject.SetActive(true);
        // A zero Receivetimestamp marks unclaimed mail, which makes the button clickable with the
        // label 领取. Otherwise the button is disabled and reads 已领取.
        receiveBtn.interactable = curMailData.Receivetimestamp == 0 ? true : false; 
        receiveBtn.transform.GetChild(0).GetComponent<Text>().text = curMailData.Receivetimestamp == 0 ? "领取" : "已领取";
    }

    /// <summary>
    /// 显示通知列表
    /// </summary>
    private void ShowNoticeList()
    {
        apllyList = friendModule.GetApplyList();

        for (int i = 0; i < mailPanel.childCount; i++)
        {
            Destroy(mailPanel.GetChild(i).gameObject);
        }
        int y = 0;
        if (apllyList != null)
        {
            for (int i = 0; i < apllyList.Count; i++)
            {
                y++;
                GameObject temp = Instantiate(Resources.Load<GameObject>("Prefabs/notice"), mailPanel);
                temp.GetComponent<NoticeContr>().Init(apllyList[i], mailModule);
                // Uses the same height rule as the mail list, checked per entry. The final height
                // equals the entry count times 151 unless the panel was already taller.
                if (size.sizeDelta.y <= y * HEIGHT)
                {
                    size.sizeDelta = new Vector2(size.sizeDelta.x, y * HEIGHT);
                }
            }
        }
    }

    public void OnMail()
    {
        ShowMailList();
        title.text = "系统邮件";
        // Moves the marker to whichever UI object the EventSystem currently has selected, which is
        // the tab button that was clicked.
        tip.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
    }

    public void OnNotice()
    {
        ShowNoticeList();
        title.text = "消息通知";
        tip.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
    }

    public void OnReceive()
    {
        // Claims the reward of the mail opened last; the button changes only when ReceiveReward
        // reports success.
        if (mailModule.ReceiveReward(curMailData))
        {
            receiveBtn.interactable = false;
            receiveBtn.transform.GetChild(0).GetComponent<Text>().text = "已领取";
        }
    }

    private void OnDisable()
    {
        mailModule.openMail -= OpenDetail;
    }

    public void OnCloseDetail()
    {
        detailPanel.SetActive(false);
    }
}
