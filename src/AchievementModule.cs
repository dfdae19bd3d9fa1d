using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Achievements: achievementDic holds every one from the config; the earned and claimed ids come
/// from the server. refresh is raised after a claim.
/// </summary>
public class AchievementModule : GameModule
{
    public delegate void RefreshDelegate();
    public RefreshDelegate refresh;
    public Dictionary<int, AchievementData> achievementDic = new Dictionary<int, AchievementData>();
    List<int> alreadyList = new List<int>();
    List<int> receivedList = new List<int>();

    public override IEnumerator InitEvent()
    {
        yield return null;
    }

    public override void LoadConfig()
    {

    }

    /// <summary>
    /// Fetches the earned ids and, with them, the claimed ones.
    /// </summary>
    public List<int> GetAlreadyAchievement()
    {
        alreadyList = GetIdList(netpackage.GlobalParamer.GETACHIEVEMENT) ?? alreadyList;
        receivedList = GetIdList(netpackage.GlobalParamer.GETACHIEVEMENTAWARD) ?? receivedList;
        return alreadyList;
    }

    List<int> GetIdList(string url)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(url, GetModule<AccountModule>().GetPlayerData().Guid);
        HaveAchievementMsg data = JsonConvert.DeserializeObject<HaveAchievementMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
        return data.Data;
    }

    public bool IsAlready(int id)
    {
        return alreadyList.Contains(id);
    }

    public bool IsReceive(int id)
    {
        return receivedList.Contains(id);
    }

    /// <summary>
    /// Claims an earned achievement; its gold and diamond are added once the server accepts.
    /// </summary>
    public bool GetAward(int id)
    {
        string data = LitJson.JsonMapper.ToJson(new Dictionary<string, object>() { { "guid", GetModule<AccountModule>().GetPlayerData().Guid }, { "achievementid", id } });
        LitJson.JsonData jData = LitJson.JsonMapper.ToObject(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.GETACHIEVEMENTAWARD, data));
        if (!(int.Parse(jData["Code"].ToString()) == 0))
        {
            return false;
        }
        receivedList.Add(id);
        AchievementData award = achievementDic[id];
        GetModule<AccountModule>().AddGoldAndDiamond(award.Gold, award.Diamond);
        refresh?.Invoke();
        return true;
    }

    /// <summary>
    /// Whether something earned is not yet claimed.
    /// </summary>
    public bool HaveReward()
    {
        foreach (int id in alreadyList)
        {
            if (!receivedList.Contains(id))
            {
                return true;
            }
        }
        return false;
    }
}
