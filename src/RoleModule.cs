/*
 * Keeps which roles and role skins the player owns, and changes or unlocks them on the server.
 * roleList is the role catalog, filled from outside this class. haveRole and haveRoleSkin hold
 * owned ids. GetHaveRole and GetHaveRoleSkin(0) load them, and each successful unlock extends them
 * locally. Unlock costs are subtracted through AccountModule only after the server returns Code 0.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class RoleModule : GameModule
{
    public List<RoleData> roleList = new List<RoleData>();
    public List<int> haveRole = new List<int>();
    public List<int> haveRoleSkin = new List<int>();

    public override IEnumerator InitEvent()
    {
        yield return null;
    }

    public override void LoadConfig()
    {
        
    }

    public List<int> GetHaveRole()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETROLEID, GetModule<AccountModule>().GetPlayerData().Guid);
        HaveRoleMsg data = JsonConvert.DeserializeObject<HaveRoleMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }

        haveRole = data.Data;
        return data.Data;
    }

    /// <summary>
    /// Only id 0 replaces the cached haveRoleSkin; other ids return their list without caching it.
    /// A failure returns null and keeps the cache.
    /// </summary>
    public List<int> GetHaveRoleSkin(int id)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETROLESKIN, GetModule<AccountModule>().GetPlayerData().Guid,id+"");
        HaveRoleSkinMsg data = JsonConvert.DeserializeObject<HaveRoleSkinMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
        if (id==0)
        {
            haveRoleSkin = data.Data;
        }
        return data.Data;
    }

    /// <summary>
    /// Joins owned ids against the catalog in owned-id order, dropping ids absent from roleList.
    /// Returns null only when haveRole itself has been set to null.
    /// </summary>
    public List<RoleData> GetRoleList()
    {
        List<RoleData> haveRoleList = new List<RoleData>();
        if (haveRole!=null)
        {
            foreach (int id in haveRole)
            {
                foreach (RoleData data in roleList)
                {
                    if (data.Id==id)
                    {
                        haveRoleList.Add(data);
                    }
                }
            }
            return haveRoleList;
        }
        return null;
    }

    public bool IsHaveRole(int id)
    {
        foreach (var item in haveRole)
        {
            if (id==item)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsHaveRoleSkin(int id)
    {
        foreach (var item in haveRoleSkin)
        {
            if (id == item)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The body is built with string.Format, where {{ and }} yield literal braces; the Guid is
    /// quoted and the ids are bare numbers. On Code 0 AccountModule records the new role and skin.
    /// </summary>
    public bool ChangeRole(int roleId,int skinId)
    {
        string data = string.Format(@"
{{
                ""guid"": ""{0}"",
                    ""roleid"": {1},
                    ""roleskinid"": {2}
}}
            ", GetModule<AccountModule>().GetPlayerData().Guid, roleId ,skinId);
        LitJson.JsonData jData = LitJson.JsonMapper.ToObject(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.CHANGEROLE, data));
        if (!(int.Parse(jData["Code"].ToString()) == 0))
        {
            return false;
        }
        GetModule<AccountModule>().SetRoleId(roleId,skinId);
        return true;
    }

    public bool UnlockRole(RoleData data)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.UNLOCKROLE, GetModule<AccountModule>().GetPlayerData().Guid, data.Id+"");
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(msg);
        if (int.Parse(jsonData["Code"].ToString()) != 0)
        {
            return false;
        }
        haveRole.Add(data.Id);
        //解锁角色自赠送角色默认皮肤
        haveRoleSkin.Add(data.Roleskinlist[0].Id);
        // The cost comes from the local RoleData, negated, not from the server reply.
        GetModule<AccountModule>().AddGoldAndDiamond(-data.UnlockGold, -data.UnlockDiamond);
        return true;
    }

    /// <summary>
    /// Unlike UnlockRole, no gold or diamond is deducted here.
    /// </summary>
    public bool UnlockRoleSkin(int id)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.UNLOCKROLESKIN, GetModule<AccountModule>().GetPlayerData().Guid,id+"");
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(msg);
        if (int.Parse(jsonData["Code"].ToString()) != 0)
        {
            return false;
        }
        haveRoleSkin.Add(id);
        return true;
    }

    /// <summary>
    /// Compares against the equipped skin id, not the role id.
    /// </summary>
    public bool IsSetRole(int id)
    {
        return GetModule<AccountModule>().GetPlayerData().Roleskinid == id;
    }
}
