/*
 * Tracks one game round. StartGame asks the server for a round id and zeroes the score. AddScore
 * adds to the score that EndGame later sends as killcount. EndGame posts the round id, final rank
 * and score, then passes the returned data to AccountModule. StartGame must succeed before
 * EndGame, because gameId is set only there.
 */
using System.Collections;
using System.Collections.Generic;
using static ZENLELIA;
using LitJson;
using Newtonsoft.Json;

using UnityEngine;

public class PlayerModule : GameModule
{
    //获取头部数量
     const int HeadCount = 10;
    //游戏的得分
    int score;
    int gameId;

    public int timeState;
    public override IEnumerator InitEvent()
    {
        // Writes a screenshot to a fixed path under Assets/Resources each time the module
        // initialises.
        ScreenCapture.CaptureScreenshot("Assets/Resources/1111111.png");
        Debug.Log("截图");
        yield return null;
    }

    public override void LoadConfig()
    {
    }

    public bool StartGame()
    {
        string msg = netpackage.HttpTools.instance.OnHttpWebGetRequestForPath(netpackage.GlobalParamer.STARTGAME, gameManager.m_gameModuleManager.GetModule<AccountModule>().GetPlayerData().Guid);
        JsonData jsonData = JsonMapper.ToObject(msg);
        //0标识发送成功
        if (int.Parse(jsonData["Code"].ToString()) != 0)
        {
            return false;
        }
        // Kept for the roundid field that EndGame posts.
        gameId=int.Parse( jsonData["Data"]["roundid"].ToString());
        score = 0;
        
        return true;
    }

    /// <summary>
    /// Returns false only when the reply's Isminorforbid is nonzero, and stores that value in
    /// timeState first.
    /// </summary>
    public bool EndGame()
    {
        string data = LitJson.JsonMapper.ToJson(new Dictionary<string, object>() {
                        { "guid", GetModule<AccountModule>().GetPlayerData().Guid },
                        { "roundid", gameId},
                        { "rank", NetworkGameplay.EndgameRanked },
                        { "killcount", score},

                });
        GameMsg gameMsg = JsonConvert.DeserializeObject<GameMsg>(netpackage.HttpTools.instance.OnHttpWebPostRequest(netpackage.GlobalParamer.ENDGAME,data));
        if (gameMsg.Code != 0)
        {
            Debug.Log("数据有误:" + gameMsg.Description);
            return true;
        }
        // Account data is updated before the forbid check, so it is applied even when false is
        // returned.
        GetModule<AccountModule>().ChangeGameInfo(gameMsg.Data);
        if (gameMsg.Data.Isminorforbid!=0)
        {
            timeState = gameMsg.Data.Isminorforbid;
            return false;
        }
        return true;

    }

    public void AddScore(int num)
    {
        score += num;
    }

    /// <summary>
    /// 获取当前分数
    /// </summary>
    /// <returns></returns>
    public int GetSocre()
    {
        return score;
    }
    /// <summary>
    /// 获取头部个数
    /// </summary>
    /// <returns></returns>
    public int GetHeadCount()
    {
        return HeadCount;
    }
}
