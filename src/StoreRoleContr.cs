/*
 * Fills one role entry in the store. It shows the lock overlay when RoleModule reports the role as
 * not owned, loads the role sprite and adds the caller's click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StoreRoleContr : MonoBehaviour {

    public Button head;
    public GameObject lockImg;
    public RoleData roleData;


    RoleModule roleModule;
    
    public void Init(RoleData data,RoleModule module,UnityAction onClick)
    {
        roleData = data;
        roleModule = module;

        lockImg.SetActive(!roleModule.IsHaveRole(data.Id));
        head.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Role/role_" + data.Id);
        head.onClick.AddListener(onClick);
    }
   
}
