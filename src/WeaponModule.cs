/*
 * Weapon skins for the player. haveSkin holds owned skin ids, which GetAllHaveSkin loads.
 * WeaponDefaultSkin maps each weapon id to its equipped skin id; GetWeaponSkinList loads it and
 * SetWeapon updates it. weaponList is the weapon catalog, filled from outside. Server calls use
 * the AccountModule Guid, and local state changes only after a reply with Code 0.
 */
using System.Collections;
using System.Collections.Generic;
using static ZENLELIA;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;

public class WeaponModule : GameModule
{
    public  List<WeaponData> weaponList=new List<WeaponData>();
    List<int> haveSkin = new List<int>();
    Dictionary<int, int> WeaponDefaultSkin = new Dictionary<int, int>();

    public override IEnumerator InitEvent()
    {
        yield return null;
    }

    public override void LoadConfig()
    {
     
    }

    /// <summary>
    /// A skin is locked when its id is absent from haveSkin, so until GetAllHaveSkin succeeds every
    /// skin reads as locked.
    /// </summary>
    public bool IsSkinLock(int id)
    {
        foreach (int data in haveSkin)
        {
            if (id==data)
            {
                return false;
            }
        }
        return true;
    }

   /// <summary>
   /// Maps the returned owned ids onto this weapon's Weaponskinlist in server order, dropping ids
   /// not in that list. Unlike GetAllHaveSkin, it does not touch haveSkin.
   /// </summary>
   public List<WeaponSkinData> GetHaveWeaponSkin(WeaponData weaponData)
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETWEAPONID, 
            ZENLELIA.gameManager.m_gameModuleManager.GetModule<AccountModule>().GetPlayerData().Guid,weaponData.Id+"");
        HaveWeaponSkinMsg data = JsonConvert.DeserializeObject<HaveWeaponSkinMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return null;
        }
        List<WeaponSkinData> list = new List<WeaponSkinData>();
        foreach (var id in data.Data)
        {
            foreach (var item in weaponData.Weaponskinlist)
            {
                if (id==item.Id)
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Sends weapon id 0 on the same path as GetHaveWeaponSkin and stores the reply as haveSkin.
    /// </summary>
    public void GetAllHaveSkin()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETWEAPONID,
            GetModule<AccountModule>().GetPlayerData().Guid, 0 + "");
        HaveWeaponSkinMsg data = JsonConvert.DeserializeObject<HaveWeaponSkinMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return;
        }
        haveSkin = data.Data;
    }

    public bool SetWeapon(int weaponId,int skinId)
    {
        // In the format string, {{ and }} produce literal braces around the JSON body.
        string data = string.Format(@"
{{
                                ""guid"":""{0}"",
                                ""weaponid"":{1},
                                ""weaponskinid"":{2}
}}
                        ", GetModule<AccountModule>().GetPlayerData().Guid, weaponId, skinId);
        LitJson.JsonData jData = LitJson.JsonMapper.ToObject(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.SETWEAPONSKIN, data));
        if (!(int.Parse(jData["Code"].ToString()) == 0))
        {

            return false;
        }
        GetModule<AccountModule>().SetWeapon(weaponId,skinId);
        // A weapon missing from GetWeaponSkinList's result is added with its first equipped skin.
        WeaponDefaultSkin[weaponId] = skinId;
        return true;
    }

    /// <summary>
    /// Fills the map with Dictionary.Add, so a second call, or a reply listing a weapon twice,
    /// throws on the duplicate key.
    /// </summary>
    public void GetWeaponSkinList()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETWEAPONSKIN,
            GetModule<AccountModule>().GetPlayerData().Guid);
        WeaponDefaultSkinMsg data = JsonConvert.DeserializeObject<WeaponDefaultSkinMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return;
        }
        foreach (var item in data.Data)
        {
            WeaponDefaultSkin.Add(item.Weaponid, item.Weaponskinid);
        }
    }

    /// <summary>
    /// Falls back to skin id 1 when the weapon has no entry.
    /// </summary>
    public int GetSkinById(int weaponId)
    {
        if (WeaponDefaultSkin.ContainsKey(weaponId))
        {
            return WeaponDefaultSkin[weaponId];
        }
        return 1;
    }

    /// <summary>
    /// Pre-checks only one currency: the gold price when it is nonzero, otherwise the diamond
    /// price. For example, Unlockgold 0 and Unlockdiamond 50 with 30 diamonds returns false without
    /// a request. After Code 0 both prices are subtracted, so a zero price changes nothing.
    /// </summary>
    public bool UnlockWeaponSkin(WeaponSkinData data)
    {
        if (data.Unlockgold!=0)
        {
            if (GetModule<AccountModule>().GetPlayerData().Gold < data.Unlockgold)
            {
                return false;
            }
        }
        else if(data.Unlockdiamond != 0)
        {
            if (GetModule<AccountModule>().GetPlayerData().Diamond < data.Unlockdiamond)
            {
                return false;
            }
        }
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.UNLOCKWEAPONSKIN, 
               GetModule<AccountModule>().GetPlayerData().Guid, data.Id+"");
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(msg);
        if (int.Parse(jsonData["Code"].ToString()) != 0)
        {
            return false;
        }
        else
        {
            haveSkin.Add(data.Id);
            GetModule<AccountModule>().AddGoldAndDiamond(-data.Unlockgold,-data.Unlockdiamond);
        }
        return true;
    }

    /// <summary>
    /// True only when the weapon has a recorded equipped skin equal to skinID; unlike GetSkinById,
    /// there is no fallback to 1.
    /// </summary>
    public bool IsSetWeapon(int weaponID,int skinID)
    {
        if (WeaponDefaultSkin.ContainsKey(weaponID)&&WeaponDefaultSkin[weaponID]==skinID)
        {
            return true;
        }
        return false;
    }
}
