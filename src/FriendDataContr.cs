/*
 * Fills one row of a friend or stranger list and sends its button either to viewing a friend or to
 * sending a request through FriendModule.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendDataContr : MonoBehaviour
{
    public Image headImg;
    public Text nameTxt;
    public Button btn;

    FriendModule friendModule;
    int id;

    public void InitData(FriendData data, FriendModule module,bool isFriend)
    {
        id = data.Displayid;
        friendModule = module;
        headImg.sprite = Resources.Load<Sprite>("UI/Head/head_" + data.Faceid);
        nameTxt.text = data.Nickname;
        btn.transform.GetChild(0).GetComponent<Text>().text = isFriend?"查看":"添加";
        // Call InitData once per row: each call adds a listener and none are removed.
        if (isFriend)
            btn.onClick.AddListener(SeeFriend);
        else
            btn.onClick.AddListener(ApplyFriend);
    }

    void SeeFriend()
    {
        friendModule.SeeFriend(id);
    }

    void ApplyFriend()
    {
        // The button is disabled only when SendApply returns true, so a failed send leaves it
        // clickable for a retry.
        if(friendModule.SendApply(id))
        {
            btn.interactable = false;
        }
    }
}
