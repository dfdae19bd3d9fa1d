/*
 * Fills the two lines of a time-limit notice each time it is shown, using PlayerModule's
 * timeState: 1 gives the allowed-hours message, 2 gives the daily-playtime message, and any other
 * value leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTipWindow : MonoBehaviour
{
    private PlayerModule playerModule;

    public Text[] text;

    private void Awake()
    {
        playerModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<PlayerModule>();
    }

    private void OnEnable()
    {
        switch (playerModule.timeState)
        {
            case 1:
                text[0].text = "请在8：00-22：00";
                text[1].text = "之间游玩本游戏。";
                break;
            case 2:
                text[0].text = "您今日的游戏时长已超时，";
                text[1].text = "请明日再玩！";
                break;
        }
    }
}
