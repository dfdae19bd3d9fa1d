/*
 * Drives a warehouse window with two tabs. The role tab shows a horizontal strip of role cards and
 * the skins owned for the selected role. The weapon tab shows a vertical list of one weapon's
 * skins, with a rotatable 3D gun model. Both lists are rebuilt from Resources prefabs, with a
 * hidden blank card at each end, and the panel is resized to fit. Update then eases the active
 * panel toward the shared `target` with SmoothDamp. Both tabs use that same `target` and
 * `moveSpeed`, and each `needRoleMove`/`needMove` flag chooses which panel moves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.script.Utils;

public class WareHouseWindow : MonoBehaviour {
    public GameObject role;
    public GameObject weapon;
    public Transform rolePanel;
    public Transform skinPanel;
    public Transform weaponPanel;
    public Transform tip;
    public Transform roleBtn;
    public Transform weaponBtn;
    public Button setRoleBtn;
    public Button setWeaponBtn;
    public Text titleTxt;
    public Text roleNameTxt;
    public Text weaponNameTxt;
    public Transform gunPos;
    public Transform characterPos;
    /// <summary>
    /// Scene instance of the gun currently on display; OnDrag rotates it, so the weapon tab must be
    /// opened before a drag arrives.
    /// </summary>
    private GameObject gunPrefab;
    private RoleModule roleModule;
    private WeaponModule weaponModule;
    private List<RoleData> roleList;
    private List<WeaponData> weaponList;
    /// <summary>
    /// Position of the selected role in roleList; it also indexes roleContrList, because both lists
    /// are filled in the same order.
    /// </summary>
    private int roleIndex;
    private int weaponIndex;
    private bool needRoleMove;
    /// <summary>
    /// Local x of the role panel or local y of the weapon panel, depending on which move flag is
    /// set; both are eased through the same moveSpeed.
    /// </summary>
    private float target;
    private float moveSpeed;
    private RectTransform roleSize = new RectTransform();
    private RectTransform weaponSize = new RectTransform();
    /// <summary>
    /// Skin currently chosen for the selected role; its value comes from skinList, not an index
    /// into it.
    /// </summary>
    private int skinId = 1;
    private List<RoleContr> roleContrList = new List<RoleContr>();
    private List<int> skinList = new List<int>();
    private const float SMOOTH_TIME = 0.2f;
    /// <summary>
    /// Width of one role card; the panel x for role n is FIRST_ROLE_X - n * WIDTH.
    /// </summary>
    private const float WIDTH = 284.0f;
    private const float HEIGHT = 151.6f;
    private const float FIRST_ROLE_X = -421.6f;
    private RoleData curRole;

    // Use this for initialization
    void Awake() {
        // Awake runs before OnEnable, so both modules and panel sizes are ready when the list is
        // first built.
        roleModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<RoleModule>();
        weaponModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<WeaponModule>();
        roleSize = rolePanel.GetComponent<RectTransform>();
        weaponSize = weaponPanel.GetComponent<RectTransform>();
    }

    void OnEnable() {
        roleModule.GetHaveRole();
        roleModule.GetHaveRoleSkin(0);
        roleList = roleModule.GetRoleList();
        weaponList = weaponModule.weaponList;
        // roleIndex still holds its value from the last time the window was shown; ShowRoleList
        // below resets it to 0.
        curRole = roleList[roleIndex];
        roleNameTxt.text = curRole.Name;
        role.SetActive(true);
        weapon.SetActive(false);
        tip.localPosition = new Vector3(-345f, 126f, 0f);
        needRoleMove = false;
        needMove = false;
        // Clears the character model under characterPos every time the window is shown.
        foreach (Transform child in characterPos) {
            GameObject.Destroy(child.gameObject);
        }
        titleTxt.text = "角色选择";
        ShowRoleList();
    }

    void ShowRoleList() {
        target = FIRST_ROLE_X;
        needRoleMove = true;
        roleIndex = 0;
        curRole = roleList[roleIndex];
        roleNameTxt.text = curRole.Name;
        titleTxt.text = "角色选择";
        // Object.Destroy is deferred to the end of the frame, so childCount stays fixed while this
        // loop walks the children by index.
        for (int i = 0; i < rolePanel.childCount; i++) {
            GameObject.Destroy(rolePanel.GetChild(i).gameObject);
        }
        roleContrList.Clear();
        int index = 0;
        if (null != roleList) {
            index++;
            // A hidden card before and after the real cards lets the first and last roles scroll
            // to the same slot as the rest.
            var leadingBlank = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/role"), rolePanel);
            leadingBlank.GetComponent<RoleContr>().HideChild();
            for (int i = 0; i < roleList.Count; i++) {
                index++;
                var go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/role"), rolePanel);
                go.GetComponent<RoleContr>().Init(roleList[i]);
                // The panel only grows, never shrinks. With 3 roles, the loop widens it to 4 * 284
                // = 1136, and the trailing blank adds one more WIDTH to reach 1420.
                if (roleSize.sizeDelta.x <= index * WIDTH) roleSize.sizeDelta = new Vector2(index * WIDTH, roleSize.sizeDelta.y);
                roleContrList.Add(go.GetComponent<RoleContr>());
            }
            index++;
            var trailingBlank = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/role"), rolePanel);
            trailingBlank.GetComponent<RoleContr>().HideChild();
            if (roleSize.sizeDelta.x < index * WIDTH) roleSize.sizeDelta = new Vector2(roleSize.sizeDelta.x + WIDTH, roleSize.sizeDelta.y);
        }
        ShowSkinList();
    }

    void ShowSkinList() {
        for (int i = 0; i < skinPanel.childCount; i++) {
            GameObject.Destroy(skinPanel.GetChild(i).gameObject);
        }
        skinList = roleModule.GetHaveRoleSkin(curRole.Id);
        for (int i = 0; i < skinList.Count; i++) {
            var go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/skin"), skinPanel);
            // The object name holds the skin id, so SetSkin can recover it from the clicked
            // button's parent.
            go.name = "" + skinList[i];
            var btn = go.transform.GetChild(1).GetComponent<Button>();
            btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Role/head_" + skinList[i]);
            btn.onClick.AddListener(SetSkin);
        }
        // Requires at least one owned skin for the role; an empty list throws here.
        skinId = skinList[0];
        SetRoleBtnState();
    }

    void SetSkin() {
        var go = EventSystem.current.currentSelectedGameObject;
        // The selected object is the button, and its parent is the skin card named in
        // ShowSkinList.
        skinId = int.Parse(go.transform.parent.name);
        roleContrList[roleIndex].ChangeSkin(skinId);
        SetRoleBtnState();
    }

    void SetRoleBtnState() {
        // The set-role check uses only the skin id, not the role id.
        bool isSet = roleModule.IsSetRole(skinId);
        setRoleBtn.interactable = !isSet;
        setRoleBtn.transform.GetChild(0).GetComponent<Text>().text = isSet ? "已展示" : "设为展示角色";
    }

    public void OnLast() {
        if (roleIndex == 0) {
            return;
        }
        roleIndex--;
        curRole = roleList[roleIndex];
        roleNameTxt.text = curRole.Name;
        needRoleMove = true;
        // The target is the selected role's slot, so a press during an ongoing move still ends on
        // a card.
        target = FIRST_ROLE_X - roleIndex * WIDTH;
        // Rebuilds the skin row for the newly selected role and resets skinId to its first skin.
        ShowSkinList();
    }

    public void OnNext() {
        // Stops at the last role; together with the zero check in OnLast, this keeps roleIndex
        // within roleList.
        if (roleIndex >= roleList.Count - 1) {
            return;
        }
        roleIndex++;
        curRole = roleList[roleIndex];
        roleNameTxt.text = curRole.Name;
        needRoleMove = true;
        // Example: roleIndex 2 gives -421.6 - 2 * 284 = -989.6.
        target = FIRST_ROLE_X - roleIndex * WIDTH;
        ShowSkinList();
    }

    public void OnChangeRole() {
        // The button and the CharacterCreatorCanvas, if present, are updated only when the module
        // accepts the change.
        if (roleModule.ChangeRole(curRole.Id, skinId)) {
            var canvas = (CharacterCreatorCanvas)FindObjectOfType(typeof(CharacterCreatorCanvas));
            if (canvas)
                canvas.ChangeCharacter(curRole.Id);

            setRoleBtn.interactable = false;
            setRoleBtn.transform.GetChild(0).GetComponent<Text>().text = "已展示";
        }
    }

    void Update() {
        if (needRoleMove) {
            // Within 0.01 the panel snaps exactly onto target. The return skips the weapon branch
            // for this frame.
            if (Mathf.Abs(rolePanel.localPosition.x - target) < 0.01f) {
                rolePanel.localPosition = new Vector3(target, 0.0f, 0.0f);
                needRoleMove = false;
                return;
            } else {
                // moveSpeed is passed by ref, so SmoothDamp carries its velocity across frames.
                rolePanel.localPosition = new Vector3(Mathf.SmoothDamp(rolePanel.localPosition.x, target, ref moveSpeed, SMOOTH_TIME), 0.0f, 0.0f);
            }
        }

        if (needMove) {
            if (Mathf.Abs(weaponPanel.localPosition.y - target) < 0.01f) {
                // The weapon panel's x is held fixed, so only y is eased.
                weaponPanel.localPosition = new Vector3(-146.6636f, target, 0.0f);
                needMove = false;
                return;
            } else {
                weaponPanel.localPosition = new Vector3(-146.6636f, Mathf.SmoothDamp(weaponPanel.localPosition.y, target, ref moveSpeed, SMOOTH_TIME), 0.0f);
            }
        }
    }

    void ShowWeaponList()
    {
        // Starts the list at its first skin slot. Changing weapons also rebuilds the list and
        // scrolls back here.
        target = 230.85f;
        needMove = true;
        titleTxt.text = "武器选择";
        for (int i = 0; i < weaponPanel.childCount; i++)
        {
            GameObject.Destroy(weaponPanel.GetChild(i).gameObject);
        }
        int index = 0;
        if (null != weaponList)
        {
            index++;
            var leadingBlank = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/weapon"), weaponPanel);
            leadingBlank.GetComponent<WeaponContr>().HideChild();
            // Only the skins owned for the selected weapon are listed. curWeaponSkin below takes
            // the first one, so the list must not be empty.
            curWeaponSkinList = weaponModule.GetHaveWeaponSkin(weaponList[weaponIndex]);
            for (int i = 0; i < curWeaponSkinList.Count; i++)
            {
                index++;
                var go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/weapon"), weaponPanel);
                go.GetComponent<WeaponContr>().Init(curWeaponSkinList[i]);
                roleContrList.Add(go.GetComponent<RoleContr>());
            }
            index++;
            var trailingBlank = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/weapon"), weaponPanel);
            trailingBlank.GetComponent<WeaponContr>().HideChild();
            // Height grows to cover all cards. Two skins give index 4 and 4 * 151.6 = 606.4.
            if (weaponSize.sizeDelta.y <= index * HEIGHT) weaponSize.sizeDelta = new Vector2(weaponSize.sizeDelta.x, index * HEIGHT);
            curWeaponSkin = curWeaponSkinList[0];
            weaponNameTxt.text = weaponList[weaponIndex].Name;
            // Clears the old gun model before SetWeaponPrefab places the new one under gunPos.
            foreach (Transform child in gunPos)
            {
                GameObject.Destroy(child.gameObject);
            }
            SetWeaponPrefab();
        }
    }

    public void OnLastWeapon() {
        if (weaponIndex == 0) {
            return;
        }
        weaponIndex--;
        Debug.Log("last");
        ShowWeaponList();
    }

    public void OnNextWeapon() {
        if (weaponIndex >= weaponList.Count - 1) {
            return;
        }
        weaponIndex++;
        Debug.Log("next");
        ShowWeaponList();
    }
    bool needMove;
    int weaponSkinIndex;

    public void OnPointerDown() {
        // Stops the easing so it does not fight the user's drag of the list.
        needMove = false;
    }

    public void OnPointerUp() {
        var y = weaponPanel.localPosition.y % HEIGHT;
        // Counts how many whole card heights the panel has been scrolled.
        var index = Mathf.Floor(weaponPanel.localPosition.y / HEIGHT);
        y = y > weaponList.Count + 2 ? weaponList.Count + 2 : y;
        y = y < 0 ? 0 : weaponList.Count + 2;
        index = y >= 75.5f ? index + 1 : index;
        // Keeps the snap on a real skin, slots 1 to the skin count, when dragged past either end.
        index = index < 1 ? 1 : index > curWeaponSkinList.Count ? curWeaponSkinList.Count : index;
        // Centres the chosen slot. Index 1 gives 151.6 + 75.5 = 227.1, and slot n maps to skin n -
        // 1.
        target = index * HEIGHT + 75.5f;
        curWeaponSkin = curWeaponSkinList[(int)index - 1];
        foreach (Transform child in gunPos)
        {
            GameObject.Destroy(child.gameObject);
        }
        SetWeaponPrefab();
        needMove = true;
    }

    WeaponSkinData curWeaponSkin;
    List<WeaponSkinData> curWeaponSkinList;

    void SetWeaponPrefab()
    {
        // The model is loaded by weapon id and its texture by skin id.
        gunPrefab = Resources.Load<GameObject>("Guns/weapon_" + curWeaponSkin.WeaponID);
        gunPrefab = Instantiate(gunPrefab, Vector3.zero, Quaternion.identity);
        var tx2d = (Texture2D)Resources.Load("Material/Weapon/mat_" + curWeaponSkin.Id);
        // Renderer.material gives this instance its own material, so the texture change affects
        // only this gun.
        gunPrefab.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tx2d;
        gunPrefab.transform.SetParent(gunPos);
        gunPrefab.transform.localPosition = Vector3.zero;
        gunPrefab.transform.localEulerAngles = Vector3.zero;

        // The equipped check uses curWeaponSkin.WeaponID, while OnSetWeapon passes
        // weaponList[weaponIndex].Id.
        bool isSet = weaponModule.IsSetWeapon(curWeaponSkin.WeaponID, curWeaponSkin.Id);
        setWeaponBtn.interactable = !isSet;
        setWeaponBtn.transform.GetChild(0).GetComponent<Text>().text = isSet ? "已装备" : "装备";
    }

    public void OnSetWeapon() {
        // The button is locked only when the module reports success.
        if (weaponModule.SetWeapon(weaponList[weaponIndex].Id, curWeaponSkin.Id)) {
            setWeaponBtn.interactable = false;
            setWeaponBtn.transform.GetChild(0).GetComponent<Text>().text = "已装备";
        }
    }

    void ChangeTip(Transform parent) {
        // Reparents the tip and places it at a fixed offset inside the new parent.
        tip.SetParent(parent);
        tip.localPosition = new Vector3(50.8f, 51.7f, 0f);
    }

    public void OnOpenRole() {
        // Moves the tip to the role tab. ShowRoleList then restarts the strip at the first role.
        tip.localPosition=new Vector3(-345f, 126f, 0f);
        role.SetActive(true);
        weapon.SetActive(false);
        ShowRoleList();
    }

    public void OnOpenWeapon() {
        // Each time the weapon tab opens, it starts again at the first weapon.
        weaponIndex = 0;
        tip.localPosition = new Vector3(-328f, -25f, 0f);
        role.SetActive(false);
        weapon.SetActive(true);
        ShowWeaponList();
    }

    float axisX = 1f;
    float axisY = 1f;

    public void OnDrag() {
        // Horizontal mouse motion turns the gun about the world Y axis and vertical motion about
        // X; each axis value is scaled by 10 degrees.
        axisX = -Input.GetAxis("Mouse X");
        axisY = Input.GetAxis("Mouse Y");
        gunPrefab.transform.Rotate(new Vector3(axisY, axisX, 0) * 10, Space.World);
    }
}
