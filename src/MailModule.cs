/*
 * Mail box for the player: fetches mail, marks mail read, claims mail rewards and answers apply
 * requests, all through GET calls keyed by the AccountModule Guid. openMail lets other code react
 * when a mail is opened. Read and claim calls refetch the whole list after the server accepts
 * them, so mailList follows the server after each change.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class MailModule : GameModule
{
    public delegate void MailDelegate(MailData data);
    public MailDelegate openMail;
    private List<MailData> mailList;

    public override IEnumerator InitEvent()
    {
        yield return null;
    }

    public override void LoadConfig()
    {
       
    }

    public List<MailData> GetMailList()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETMAIL, GetModule<AccountModule>().GetPlayerData().Guid);
        MailMsg data = JsonConvert.DeserializeObject<MailMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
        mailList = data.Data;
        return mailList;
    }

    /// <summary>
    /// The applicant id goes first and the player's Guid second in the path, the reverse of the
    /// other calls here; answer is sent as text.
    /// </summary>
    public bool AgreeApply(int id,int answer)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.AGREEAPPLY, id +"", GetModule<AccountModule>().GetPlayerData().Guid, answer + "");
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(msg);
        if (!(int.Parse(data["Code"].ToString()) == 0))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A Readtimestamp of 0 means unread, and only then is a read request sent. If the server
    /// rejects it, openMail is not raised. The passed object keeps its old Readtimestamp; only
    /// mailList is refreshed.
    /// </summary>
    public void OpenMail(MailData data)
    {
        if (data.Readtimestamp!=0)
        {
            openMail?.Invoke(data);
            return;
        }
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.READMAIL, GetModule<AccountModule>().GetPlayerData().Guid,data.Id+"");
        LitJson.JsonData jdata = LitJson.JsonMapper.ToObject(msg);
        if (!(int.Parse(jdata["Code"].ToString()) == 0))
        {
            return ;
        }
        mailList = GetMailList();
        openMail?.Invoke(data);
    }

    /// <summary>
    /// The gold and diamond come from the local MailData, not from the server reply. They are added
    /// only after the server accepts the claim, which also marks the caller's MailData as claimed.
    /// </summary>
    public bool ReceiveReward(MailData data)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.RECEIVEMAIL, GetModule<AccountModule>().GetPlayerData().Guid, data.Id+"");
        LitJson.JsonData jData = LitJson.JsonMapper.ToObject(msg);
        if (!(int.Parse(jData["Code"].ToString()) == 0))
        {
            return false;
        }
        mailList = GetMailList();
        data.Receivetimestamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        GetModule<AccountModule>().AddGoldAndDiamond(data.Gold,data.Diamond);
        return true;
    }

    /// <summary>
    /// Refetches on every call, and a failed fetch reports no unread mail. Returns true as soon as
    /// any mail has Readtimestamp 0.
    /// </summary>
    public bool IsUnread()
    {
        mailList = GetMailList();
        if (mailList == null)
        {
            return false;
        }
        foreach (var item in mailList)
        {
            if (item.Readtimestamp == 0)
            {
                return true;
            }
        }
        return false;
    }

}
