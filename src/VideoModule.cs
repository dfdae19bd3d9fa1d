/*
 * Tracks reward videos: which ones the player has watched, which award tiers can be claimed, and
 * which are claimed. videoInfoList and videoAwardList are catalogs filled from outside.
 * GetAlreadyVideo and ReceivedVideoReward load the watched and claimed id lists from the server,
 * and successful posts extend them locally. The flow is SetCurrentVideo, then WatchComplete, which
 * reports curVideo and raises videoWatchEvent. A tier unlocks by the count of watched videos, and
 * GetReward credits the gold and diamond listed in the catalog.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class VideoModule : GameModule
{
    public delegate void VideoDelegate(int id);

    public VideoDelegate videoWatchEvent;
    public List<VideoAwardData> videoAwardList =new List<VideoAwardData>();
    public List<VideoInfoData> videoInfoList = new List<VideoInfoData>();
    /// <summary>
    /// Private, and only IsReceived reads it, so ReceivedVideoReward must load it first.
    /// </summary>
    List<int> rewardReceivedList=new List<int>();
    public List<int> alreadyVedioList = new List<int>();
    private VideoInfoData curVideo;
    public override IEnumerator InitEvent()
    {
        yield return null;
    }

    public override void LoadConfig()
    {
       
    }
    public void GetAlreadyVideo()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.ALREADYVIDEO, GetModule<AccountModule>().GetPlayerData().Guid);
        VideoAlreadyMsg data = JsonConvert.DeserializeObject<VideoAlreadyMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return;
        }
        alreadyVedioList = data.Data;
    }

    /// <summary>
    /// Leaves curVideo unchanged when no catalog entry has the id; with duplicate ids the last
    /// match wins.
    /// </summary>
    public void SetCurrentVideo(int id)
    {
        foreach (VideoInfoData data in videoInfoList)
        {
            if (id==data.Id)
            {
                curVideo = data;
            }
        }
    }

    public VideoInfoData GetCurrentVideo()
    {
        return curVideo;
    }

    /// <summary>
    /// curVideo must be set first, or building the body throws. videoWatchEvent fires even when the
    /// server rejects the report; in that case only alreadyVedioList is left untouched.
    /// </summary>
    public void WatchComplete()
    {
        string data = LitJson.JsonMapper.ToJson(new Dictionary<string, object>() { { "guid", GetModule<AccountModule>().GetPlayerData().Guid }, { "videoid", curVideo.Id } });
        LitJson.JsonData jData = LitJson.JsonMapper.ToObject(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.WATCHVIDEO, data));
        if (int.Parse(jData["Code"].ToString()) == 0)
        {
            alreadyVedioList.Add(curVideo.Id);
        }
        videoWatchEvent?.Invoke(curVideo.Id);
    }

    /// <summary>
    /// Uses the same VIDEOREWARD path as GetReward, but as a GET that returns the claimed award
    /// ids, while GetReward POSTs a claim.
    /// </summary>
    public List<int> ReceivedVideoReward()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.VIDEOREWARD, GetModule<AccountModule>().GetPlayerData().Guid);
        VideoAwardReceivedMsg data = JsonConvert.DeserializeObject<VideoAwardReceivedMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
        rewardReceivedList = data.Data;
        return rewardReceivedList;
    }

    public bool GetReward(int id)
    {
        string data = LitJson.JsonMapper.ToJson(new Dictionary<string, object>() { { "guid", GetModule<AccountModule>().GetPlayerData().Guid }, { "videoawardid", id } });
        LitJson.JsonData jData = LitJson.JsonMapper.ToObject(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.VIDEOREWARD, data));
        if (!(int.Parse(jData["Code"].ToString()) == 0))
        {
            return false;
        }
        rewardReceivedList.Add(id);
        // The award must be in videoAwardList, or the credit step dereferences null.
        VideoAwardData awardData = GetAwardByID(id);
        GetModule<AccountModule>().AddGoldAndDiamond(awardData.Gold, awardData.Diamond);
        return true;
    }

    VideoAwardData GetAwardByID(int id)
    {
        foreach (var item in videoAwardList)
        {
            if (item.Id==id)
            {
                return item;
            }
        }
        return null;
    }

    public bool IsReceived(int id)
    {
        foreach (int data in rewardReceivedList)
        {
            if (data==id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A video counts as unlocked once its id is in alreadyVedioList.
    /// </summary>
    public bool VideoIsLock(int id)
    {
        foreach (int data in alreadyVedioList)
        {
            if (data == id)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Compares the tier's Count with the total number of watched videos, not with specific ids.
    /// For example, Count 3 with three entries unlocks, while two entries leave it locked. An id
    /// missing from the catalog stays locked.
    /// </summary>
    public bool RewardIsLock(int id)
    {
        foreach (var item in videoAwardList)
        {
            if (item.Id==id)
            {
                if (item.Count<=alreadyVedioList.Count)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
