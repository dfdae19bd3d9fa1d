/*
 * Friend-related server calls for the logged-in player. Each method sends a GET to a
 * netpackage.GlobalParamer path keyed by the player's Guid. The reply is parsed with Newtonsoft
 * into a typed message, or with LitJson when only Code is needed. A nonzero Code yields null or
 * false, and the typed calls also log the Description. InitEvent must run before any request,
 * since it caches the AccountModule every call reads. IsFriend searches only the cached list, so
 * it finds nothing until GetFriendList has succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class FriendModule : GameModule
{
    /// <summary>
    /// Starts empty and is replaced only by a successful GetFriendList; IsFriend reads it without a
    /// request.
    /// </summary>
    List<FriendData> friendList=new List<FriendData>();
    List<ApplyData> applyList = new List<ApplyData>();
    private AccountModule accountModule;
    public override IEnumerator InitEvent()
    {
        accountModule = GetModule<AccountModule>();
        yield return null;
    }

    public override void LoadConfig()
    {
        
    }
    /// <summary>
    /// On failure returns null and keeps the previously cached list.
    /// </summary>
    public List<FriendData> GetFriendList()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETFRIENDLIST, accountModule.GetPlayerData().Guid);
        FirendListMsg data = JsonConvert.DeserializeObject<FirendListMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
        friendList = data.Data;
        return friendList;
    }

    /// <summary>
    /// The trailing "1" is sent as a fixed extra path argument. The server's Description is never
    /// reported; callers only get false.
    /// </summary>
    public bool  PraiseFriend(int id)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.PARISEFRIEND, accountModule.GetPlayerData().Guid,id+"",1+"");
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(msg);
        if (!(int.Parse(data["Code"].ToString()) == 0))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets AccountModule.infoType to the id as text before opening the PlayerInfo panel, so the id
    /// is in place when the panel opens.
    /// </summary>
    public void SeeFriend(int id)
    {
        GetModule<AccountModule>().infoType = id + "";
        MainMenuManager.menu.OpenPanelByName("PlayerInfo");
    }

    /// <summary>
    /// Returns the server's FriendInfo directly; nothing is cached.
    /// </summary>
    public FriendInfo GetFriendInfoById(int id)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETFRIENDINFO, accountModule.GetPlayerData().Guid, id+"");
        FirendInfoMsg data = JsonConvert.DeserializeObject<FirendInfoMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
      
        return data.Data;
    }
    public List<ApplyData> GetApplyList()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.APPLYLIST, accountModule.GetPlayerData().Guid);
        ApplyListMsg data = JsonConvert.DeserializeObject<ApplyListMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
        applyList = data.Data;
        return data.Data;
    }
    public bool SendApply(int id)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.SENDAPPLY, accountModule.GetPlayerData().Guid, id+"");
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(msg);
        if (!(int.Parse(data["Code"].ToString()) == 0))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses the search path, and the returned FriendData is not added to friendList.
    /// </summary>
    public FriendData GetPlayerInfoByID(int id)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.SEARCHFRIEND, accountModule.GetPlayerData().Guid, id+"");
        StrangerMsg data = JsonConvert.DeserializeObject<StrangerMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
        return data.Data;
    }

    /// <summary>
    /// Matches on Displayid and returns the cached entry, or null when no entry matches.
    /// </summary>
    public FriendData IsFriend(int id)
    {
        foreach (var item in friendList)
        {
            if (item.Displayid==id)
            {
                return item;
            }
        }
        return null;
    }

}
