/*
 * Shows one friend request. While its answer is 0 it shows agree and refuse buttons, otherwise a
 * label with the result. Each button asks MailModule to record answer 1 or 2, and the row swaps to
 * the label only if that call returns true.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeContr : MonoBehaviour {
    public Text nameTxt;
    public Text answerTxt;
    public Button agreeBtn;
    public Button refuseBtn;
    public GameObject answer;

    MailModule mailModule;
    ApplyData applyData;

    public void Init(ApplyData data,MailModule module)
    {
        applyData = data;
        mailModule = module;
        nameTxt.text = data.Nickname;

        agreeBtn.gameObject.SetActive(data.Answer == 0 ? true : false);
        refuseBtn.gameObject.SetActive(data.Answer == 0 ? true : false);
        answer.SetActive(data.Answer == 0 ? false : true);
        // Every answer other than 1 gets the refused text. An unexpected code such as 3 therefore
        // reads as refused, and for 0 the text is set but hidden.
        answerTxt.text = data.Answer == 1 ? "已同意" : "已拒绝";
    }

    public void OnAgree()
    {
        if (mailModule.AgreeApply(applyData.Id, 1))
        {
            agreeBtn.gameObject.SetActive(false);
            refuseBtn.gameObject.SetActive(false);
            answer.SetActive(true);
            answerTxt.text = "已同意";
        }
    }

    public void OnRefuse()
    {
        if(mailModule.AgreeApply(applyData.Id,2))
        {
            agreeBtn.gameObject.SetActive(false);
            refuseBtn.gameObject.SetActive(false);
            answer.SetActive(true);
            answerTxt.text = "已拒绝";
        }
    }

}
