/*
 * Shows one mail row with its marker visible while Readtimestamp is zero. A click hides the marker
 * locally and then asks MailModule to open the mail.
 */
using UnityEngine;
using UnityEngine.UI;
using static ZENLELIA;

public class MailContr : MonoBehaviour {
    public GameObject tip;
    public Text title;

    MailData mailData;

    public void Init(MailData data)
    {
        title.text = data.Title;
        mailData = data;
        tip.SetActive(data.Readtimestamp == 0 ? true : false);
    }

    public void OpenDetail()
    {
        tip.SetActive(false);
        gameManager.m_gameModuleManager.GetModule<MailModule>().OpenMail(mailData);
    }
}
