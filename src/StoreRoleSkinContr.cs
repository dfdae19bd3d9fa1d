/*
 * Fills one skin entry. It shows the lock overlay when RoleModule reports the skin as not owned,
 * loads a sprite from "UI/Role/head_" plus the id and adds the caller's handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StoreRoleSkinContr : MonoBehaviour {
    public GameObject lockImg;
    public Image skinImg;
    public Button btn;
    public RoleSkinData skinData;

    public void Init(RoleSkinData data, RoleModule module,UnityAction callBack)
    {
        lockImg.SetActive(!module.IsHaveRoleSkin(data.Id));
        btn.onClick.AddListener(callBack);
        skinImg.sprite = Resources.Load<Sprite>("UI/Role/head_" + data.Id);
        skinData = data;
    }
}
