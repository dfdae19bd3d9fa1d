/*
 * Talks to the game server for the account. LoadConfig fetches the game's config and stores each
 * section in the module that uses it. Login posts the account's ids and keeps the returned record
 * in playerData. Every reply is a JSON envelope whose nonzero Code means refusal, and the refusal
 * is logged with its Description. Real name, nickname and face changes send a request first and
 * change the local record only after the server accepts, while the role, weapon, currency and
 * round setters change it directly. Every method that reads a field of playerData needs an
 * accepted Login first, or it throws a NullReferenceException.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 登录结果
/// </summary>
public enum loginState
{
    success,
    fail,
    ID,
    time,
    duration,
    underAge
}

/// <summary>
/// The game's config and the player record. LoginEvent reports each login's outcome; UpdateInfoEvent
/// is raised whenever something shown of the record changes.
/// </summary>
public class AccountModule : GameModule
{
    public delegate void LoginDelegate(loginState state);
    /// <summary>
    /// Raised once for each Login call that gets a reply: with fail on a refused login, otherwise
    /// with the state GetLoginState derives.
    /// </summary>
    public LoginDelegate LoginEvent;
    public delegate void UpdateDelegate();
    /// <summary>
    /// Raised by ChangeName, ChangeHead, SetRoleId, SetWeapon, AddGoldAndDiamond and ChangeGameInfo
    /// after they change the record; Login and RealName do not raise it.
    /// </summary>
    public UpdateDelegate UpdateInfoEvent;

    /// <summary>
    /// Set by LoadConfig, and left at their defaults when the config reply is refused.
    /// </summary>
    public string version;
    public int initLevel;
    /// <summary>
    /// "mine" for the player's own profile, else the displayid of the friend being viewed.
    /// </summary>
    public string infoType = "mine";
    /// <summary>
    /// Null until the first accepted Login; each later accepted Login replaces it with the server's
    /// fresh record.
    /// </summary>
    private RoleBean playerData;

    public override IEnumerator InitEvent()
    {
        yield return null;
    }

    /// <summary>
    /// Loads the game's config and hands each part to the module that keeps it.
    /// </summary>
    public override void LoadConfig()
    {
        // Config sections are copied into the other modules, so this must run after
        // GameModuleManager has registered them all. A refused reply returns before any module is
        // touched, so each keeps its earlier lists.
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.GETCONFIG);
        ConfigMsg data = JsonConvert.DeserializeObject<ConfigMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return;
        }
        version = data.Data.Version;
        initLevel = data.Data.Initlevel;
        GetModule<LevelModule>().levelExperienceList = data.Data.Levelexperience;
        GetModule<LevelModule>().rankAwardList = data.Data.Rankaward;
        GetModule<VideoModule>().videoAwardList = data.Data.Videoaward;
        GetModule<VideoModule>().videoInfoList = data.Data.Videoinfo;
        // An id repeated in the config keeps its last entry, because the indexer overwrites the
        // earlier one.
        foreach (AchievementData item in data.Data.Achievement)
        {
            GetModule<AchievementModule>().achievementDic[item.Id] = item;
        }
        GetModule<WeaponModule>().weaponList = data.Data.Weaponinfo;
        GetModule<RoleModule>().roleList = data.Data.Roleinfo;
    }

    /// <summary>
    /// Logs in and raises LoginEvent with the outcome. The first record loaded brings the owned and
    /// selected weapon skins with it.
    /// </summary>
    public void Login(string openId, string nickname, string deviceId)
    {
        string data = LitJson.JsonMapper.ToJson(new Dictionary<string, object>() { { "openid", openId }, { "nickname", nickname }, { "deviceid", deviceId } });
        RoleMsg msg = JsonConvert.DeserializeObject<RoleMsg>(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.LOGIN, data));
        if (msg.Code != 0)
        {
            Debug.Log("登录失败:" + msg.Description);
            LoginEvent?.Invoke(loginState.fail);
            return;
        }
        // Read before playerData is replaced, so the weapon skins are fetched only on this
        // module's first accepted login. A refused login does not count, so a later retry still
        // fetches them.
        bool first = playerData == null;
        playerData = msg.Data;
        if (first)
        {
            // Both calls run before LoginEvent is raised, so listeners run after the skin
            // requests.
            GetModule<WeaponModule>().GetAllHaveSkin();
            GetModule<WeaponModule>().GetWeaponSkinList();
        }
        LoginEvent?.Invoke(GetLoginState());
    }

    /// <summary>
    /// The checks run in a fixed order and the first match wins. A missing id number gives ID even
    /// when Isminorforbid is 1. Otherwise Isminorforbid 1 gives time and 2 gives duration. Any
    /// other Isminorforbid falls through to Isminor: nonzero gives underAge, zero gives success.
    /// </summary>
    private loginState GetLoginState()
    {
        if (string.IsNullOrEmpty(playerData.Idnumber))
        {
            return loginState.ID;
        }
        if (playerData.Isminorforbid == 1)
        {
            return loginState.time;
        }
        if (playerData.Isminorforbid == 2)
        {
            return loginState.duration;
        }
        return playerData.Isminor != 0 ? loginState.underAge : loginState.success;
    }

    public RoleBean GetPlayerData()
    {
        return playerData;
    }

    /// <summary>
    /// 实名认证
    /// </summary>
    public bool RealName(string idNumber, string name)
    {
        // The request carries the player's Guid, so a login must have been accepted first.
        string data = LitJson.JsonMapper.ToJson(new Dictionary<string, object>() { { "guid", playerData.Guid }, { "idnumber", idNumber }, { "name", name } });
        if (!IsDone(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.REALNAME, data)))
        {
            return false;
        }
        // Only the id number is kept locally, not the name, and no UpdateInfoEvent is raised.
        // After this, GetLoginState no longer answers ID.
        playerData.Idnumber = idNumber;
        return true;
    }

    /// <summary>
    /// 修改昵称
    /// </summary>
    public bool ChangeName(string name)
    {
        string data = LitJson.JsonMapper.ToJson(new Dictionary<string, object>() { { "guid", playerData.Guid }, { "nickname", name } });
        if (!IsDone(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.CHANGENAME, data)))
        {
            return false;
        }
        // The local nickname changes only once the server accepts, so a refused name leaves the
        // record as it was.
        playerData.Nickname = name;
        UpdateInfoEvent?.Invoke();
        return true;
    }

    /// <summary>
    /// 修改头像
    /// </summary>
    public bool ChangeHead(int faceId)
    {
        // The guid and the face id go as path segments; faceId + "" turns 3 into "3".
        if (!IsDone(netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.CHANGEHEAD, playerData.Guid, faceId + "")))
        {
            return false;
        }
        playerData.Faceid = faceId;
        UpdateInfoEvent?.Invoke();
        return true;
    }

    /// <summary>
    /// Reads only the envelope's Code and Description; any Data in the reply is ignored.
    /// </summary>
    private bool IsDone(string msg)
    {
        BaseMsg data = JsonConvert.DeserializeObject<BaseMsg>(msg);
        if (data.Code != 0)
        {
            Debug.Log("数据有误:" + data.Description);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Changes only the local record and raises UpdateInfoEvent; no request is sent from here.
    /// </summary>
    public void SetRoleId(int roleId, int skinId)
    {
        playerData.Roleid = roleId;
        playerData.Roleskinid = skinId;
        UpdateInfoEvent?.Invoke();
    }

    /// <summary>
    /// Like SetRoleId, this is local only and sends no request.
    /// </summary>
    public void SetWeapon(int weaponId, int skinId)
    {
        playerData.Weaponid = weaponId;
        playerData.Weaponskinid = skinId;
        UpdateInfoEvent?.Invoke();
    }

    /// <summary>
    /// Negative amounts spend.
    /// </summary>
    public void AddGoldAndDiamond(int gold, int diamond)
    {
        // Both amounts are added at once and raise a single UpdateInfoEvent. For example, with 100
        // gold and 5 diamonds, AddGoldAndDiamond(-30, 2) leaves 70 gold and 7 diamonds.
        playerData.Gold += gold;
        playerData.Diamond += diamond;
        UpdateInfoEvent?.Invoke();
    }

    /// <summary>
    /// Takes the player's totals after a round.
    /// </summary>
    public void ChangeGameInfo(GameData data)
    {
        // The round's figures replace the stored ones rather than being added to them.
        playerData.Level = data.Level;
        playerData.Experience = data.Experience;
        playerData.Gold = data.Gold;
        playerData.Diamond = data.Diamond;
        playerData.Isminorforbid = data.Isminorforbid;
        UpdateInfoEvent?.Invoke();
    }
}
