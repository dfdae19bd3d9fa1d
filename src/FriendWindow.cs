/*
 * Lists the player's friends as prefab entries in a scrolling panel and lets the player search by
 * numeric ID. Each refresh first queues every existing entry for destruction. It then creates one
 * friendData prefab per result and passes it the data, the FriendModule and a flag that is true
 * for friends and false for other players. The panel's height is raised so that two entries fit in
 * each row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendWindow : MonoBehaviour
{
    /// <summary>
    /// 好友模块
    /// </summary>
    private FriendModule friendModule;

    public Transform panel;

    public InputField idTxt;

    private List<FriendData> firendList = new List<FriendData>();

    private RectTransform size = new RectTransform();

    private void Awake()
    {
        friendModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<FriendModule>();
        size = panel.GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        ShowFriendList();
        idTxt.text = "";
    }

    /// <summary>
    /// 显示好友列表
    /// </summary>
    private void ShowFriendList()
    {
        // Counts the entries placed so far, which drives the row-height calculation below.
        int y = 0;
        for (int i = 0; i < panel.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same and the
            // loop reaches every child.
            Destroy(panel.GetChild(i).gameObject);
        }

        firendList = friendModule.GetFriendList();
        for (int i = 0; i < firendList.Count; i++)
        {
            y++;
            GameObject temp = Instantiate(Resources.Load<GameObject>("Prefabs/friendData"), panel);
            temp.GetComponent<FriendDataContr>().InitData(firendList[i], friendModule, true);

            // One or two entries give one row, 198.8, and three give two; the panel only grows here
            // and never shrinks.
            if (size.sizeDelta.y <= Mathf.Ceil((float)y / 2) * 198.8f)
            {
                size.sizeDelta = new Vector2(size.sizeDelta.x, Mathf.Ceil((float)y / 2) * 198.8f);
            }
        }
    }

    public void OnSearchFriend()
    {
        if (string.IsNullOrEmpty(idTxt.text))
        {
            ShowFriendList();
            return;
        }

        for (int i = 0; i < panel.childCount; i++)
        {
            Destroy(panel.GetChild(i).gameObject);
        }

        // int.Parse throws on text that is not a whole number, and by then the old entries are
        // already queued for removal.
        int id = int.Parse(idTxt.text);
        if (friendModule.IsFriend(id) != null)
        {
            GameObject temp = Instantiate(Resources.Load<GameObject>("Prefabs/friendData"), panel);
            temp.GetComponent<FriendDataContr>().InitData(friendModule.IsFriend(id), friendModule, true);
            return;
        }

        // Reached only when the ID is not a friend; if this lookup also returns null, the panel
        // stays empty.
        FriendData player = friendModule.GetPlayerInfoByID(id);
        if (player != null)
        {
            GameObject target = Instantiate(Resources.Load<GameObject>("Prefabs/friendData"), panel);
            target.GetComponent<FriendDataContr>().InitData(player, friendModule, false);
        }
    }
}
