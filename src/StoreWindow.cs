/*
 * Drives a store screen with a role tab and a weapon tab. OnEnable loads the role and weapon
 * lists, builds role cells from prefabs and shows the first role's skins and 3D model. Clicks on
 * cells come back through OnClickRole and OnClickRoleSkin to SetRoleSkin, which sets the price
 * label and the unlock button. The weapon tab shows one weapon at a time with a vertical strip of
 * skin cells that has a blank cell at each end; OnPointerUp maps the strip position to a skin cell
 * and Update eases the strip there. Gold and diamond text refreshes on the account module's update
 * event while the window is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoreWindow : MonoBehaviour
{
    AccountModule accountModule;
    public GameObject role;
    public GameObject weapon;

    public Transform tip;

    public Transform rolePanel;
    public Transform roleSkinPanel;
    public Transform weaponSkinPanel;
    public Transform characterPos;
    public Transform gunPos;

    GameObject characterPrefab;

    public Image weaponImg;
    public Text weaponLockTxt;
    public Slider damageTxt;
    public Slider precisionTxt;
    public Slider speedTxt;    
    public Text clipsizeTxt;
    public Text roleLockTxt;
    public Text roleNameTxt;
    public Text goldTxt;
    public Text dimaondTxt;
    public Text nameTxt;

    public Button roleLockBtn;
    public Button weaponLockBtn;

    RoleModule roleModule;
    WeaponModule weaponModule;

    List<RoleData> roleList;
    List<WeaponData> weaponList;

    /// <summary>
    /// Placeholders; OnEnable swaps in the RectTransforms of rolePanel and weaponSkinPanel, whose
    /// sizeDelta height the list builders grow to fit their cells.
    /// </summary>
    private RectTransform roleSize = new RectTransform();
    private RectTransform weaponSize = new RectTransform();

    /// <summary>
    /// Real skins of the shown weapon in strip order, without the two blank cells, so strip cell n
    /// maps to index n - 1.
    /// </summary>
    List<WeaponSkinData> curWeaponSkinList = new List<WeaponSkinData>();

    /// <summary>
    /// Cell heights used to size the panels; weaponHeight is also the stride OnPointerUp uses to
    /// turn the strip's y into a cell number.
    /// </summary>
    const float roleHeight = 121.2f;
    const float weaponHeight = 152.51f;
    int weaponIndex;
    WeaponData curWeapon;

    /// <summary>
    /// Auto-scroll state shared by Update, ShowWeapon and the pointer handlers: needMove turns the
    /// easing on, target is the strip's goal y, and moveSpeed is the velocity SmoothDamp carries
    /// between frames.
    /// </summary>
    bool needMove= false;
    float target = 0f;
    float moveSpeed;
    WeaponSkinData curWeaponSkin;
    RoleData curRole;
    RoleSkinData curRoleSkin;
    const float SMOOTH_TIME = 0.2f;

    float axisX = 1f;

    private void Awake()
    {
        roleModule= ZENLELIA.gameManager.m_gameModuleManager.GetModule<RoleModule>();
        weaponModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<WeaponModule>();
        accountModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<AccountModule>();
    }

    private void OnEnable()
    {
        // Removing before adding keeps exactly one subscription if the handler is already
        // attached.
        accountModule.UpdateInfoEvent -= UpdateInfo;
        accountModule.UpdateInfoEvent += UpdateInfo;
        roleModule.GetHaveRole();
        roleModule.GetHaveRoleSkin(0);
        curWeaponSkinList.Clear();
        role.SetActive(true);
        weapon.SetActive(false);
        needMove = false;

        roleList = roleModule.roleList;
        weaponList = weaponModule.weaponList;

        roleSize = rolePanel.GetComponent<RectTransform>();

        weaponSize = weaponSkinPanel.GetComponent<RectTransform>();

        // Needs at least one role with at least one skin; the first of each is the default
        // selection every time the window opens.
        curRole = roleList[0];
        curRoleSkin = curRole.Roleskinlist[0];

        ShowRoleList();

        UpdateInfo();

        tip.localPosition = new Vector3(-294f, 81f, 0);

        foreach (Transform child in gunPos)
        {
            Destroy(child.gameObject);
        }

        rolePanel.localPosition = new Vector2(rolePanel.localPosition.x, 0f);
    }

    private void Update()
    {
        if (needMove)
        {
            // Once within 0.01 of target the strip is snapped exactly onto it and easing stops, so
            // SmoothDamp's slow tail does not run on; x is held at the same fixed column value in
            // both writes.
            if (Mathf.Abs(weaponSkinPanel.localPosition.y - target) < 0.01f)
            {
                weaponSkinPanel.localPosition = new Vector3(-146.6636f, target, 0);
                needMove = false;
                return;
            }
            // SmoothDamp with SMOOTH_TIME 0.2 brings the strip to target in roughly that many
            // seconds, updating moveSpeed through the ref.
            weaponSkinPanel.localPosition = new Vector3(-146.6636f, Mathf.SmoothDamp(weaponSkinPanel.localPosition.y, target, ref moveSpeed, SMOOTH_TIME), 0);
        }
    }

    /// <summary>
    /// Handler for UpdateInfoEvent, also called once from OnEnable; reads both balances from
    /// GetPlayerData.
    /// </summary>
    private void UpdateInfo()
    {
        goldTxt.text = accountModule.GetPlayerData().Gold + "";
        dimaondTxt.text = accountModule.GetPlayerData().Diamond + "";
    }     

    private void ShowRoleList()
    {
        // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay stable
        // while this loop clears the old cells.
        for (int i = 0; i < rolePanel.childCount; i++)
        {
            Destroy(rolePanel.GetChild(i).gameObject);
        }

        if (roleList != null)
        {
            for (int i = 0; i < roleList.Count; i++)
            {
                // Each cell gets its role, the role module and OnClickRole as its click callback;
                // the cell is named after its index in roleList.
                var roleObj = Instantiate(Resources.Load<GameObject>("Prefabs/storeRole"), rolePanel);
                roleObj.GetComponent<StoreRoleContr>().Init(roleList[i], roleModule, OnClickRole);
                roleObj.name = "" + i;
            }

            // Grow-only: with 5 roles the panel needs 5 * 121.2 = 606, so a smaller height becomes
            // 606 while a larger one is kept.
            if (roleSize.sizeDelta.y <= roleList.Count * roleHeight)
            {
                roleSize.sizeDelta = new Vector2(roleSize.sizeDelta.x, roleList.Count * roleHeight);
            }
        }

        ShowRoleSkinList(curRole);
    }

    private void OnClickRole()
    {
        // The clicked object is the currently selected UI object; its parent must carry the
        // StoreRoleContr whose roleData is read.
        GameObject obj = EventSystem.current.currentSelectedGameObject;
        curRole = obj.transform.parent.GetComponent<StoreRoleContr>().roleData;
        // Switching role resets the selection to that role's first skin.
        curRoleSkin = curRole.Roleskinlist[0];
        ShowRoleSkinList(curRole);
    }

    private void ShowRoleSkinList(RoleData data)
    {
        for (int i = 0; i < roleSkinPanel.childCount; i++)
        {
            Destroy(roleSkinPanel.GetChild(i).gameObject);
        }

        if (data.Roleskinlist != null)
        {
            for (int i = 0; i < data.Roleskinlist.Count; i++)
            {
                var skinObj = Instantiate(Resources.Load<GameObject>("Prefabs/storeSkin"), roleSkinPanel);
                skinObj.GetComponent<StoreRoleSkinContr>().Init(data.Roleskinlist[i], roleModule, OnClickRoleSkin);
                skinObj.name = "" + i;
            }
        }

        SetRoleSkin(curRoleSkin);
    }

    private void SetRoleSkin(RoleSkinData data)
    {
        roleNameTxt.text = curRole.Name ;      

        // The button starts enabled only when the skin is not owned; SetUnlockBtn can then only
        // disable it further, so an owned skin keeps a disabled button with the unlocked label.
        roleLockBtn.interactable = !roleModule.IsHaveRoleSkin(data.Id);
        roleLockBtn.transform.GetChild(0).GetComponent<Text>().text = !roleModule.IsHaveRoleSkin(data.Id) ? "解锁" : "已解锁";

        // For an owned role the unlock conditions come from the skin, otherwise from the role
        // itself; in each branch the first non-zero field wins, in the order status, level, gold,
        // diamond.
        if (roleModule.IsHaveRole(curRole.Id))
        {
            if (data.Unlockstatus != 0)
            {
                roleLockTxt.text = "默认解锁";
            }
            else if (data.Unlocklevel != 0)
            {
                // The shown level adds initLevel to the stored one, e.g. Unlocklevel 3 with an
                // initLevel of 1 reads Lv.4.
                roleLockTxt.text = "Lv." + (data.Unlocklevel + accountModule.initLevel) + "解锁";
                SetUnlockBtn(roleLockBtn, data.Unlocklevel, accountModule.GetPlayerData().Level, "解锁", "等级不足");
            }
            else if (data.Unlockgold != 0)
            {
                roleLockTxt.text = data.Unlockgold + "金币解锁";
                SetUnlockBtn(roleLockBtn, data.Unlockgold, accountModule.GetPlayerData().Gold, "解锁", "金币不足");
            }
            else if (data.Unlockdiamond != 0)
            {
                roleLockTxt.text = data.Unlockdiamond + "钻石解锁";
                SetUnlockBtn(roleLockBtn, data.Unlockdiamond, accountModule.GetPlayerData().Diamond, "解锁", "钻石不足");
            }
        }
        else
        {
            if (curRole.UnlockStatus != 0)
            {
                roleLockTxt.text = "默认解锁";
            }
            else if (curRole.UnlockLevel != 0)
            {
                roleLockTxt.text = "Lv." + (curRole.UnlockLevel + accountModule.initLevel) + "解锁";
                SetUnlockBtn(roleLockBtn, curRole.UnlockLevel, accountModule.GetPlayerData().Level, "解锁", "等级不足");
            }
            else if (curRole.UnlockGold != 0)
            {
                roleLockTxt.text = curRole.UnlockGold + "金币解锁";
                SetUnlockBtn(roleLockBtn, curRole.UnlockGold, accountModule.GetPlayerData().Gold, "解锁", "金币不足");
            }
            else if (curRole.UnlockDiamond != 0)
            {
                roleLockTxt.text = curRole.UnlockDiamond + "钻石解锁";
                SetUnlockBtn(roleLockBtn, curRole.UnlockDiamond, accountModule.GetPlayerData().Diamond, "解锁", "钻石不足");
            }
        }

        // Replaces the previous model: old children of characterPos are destroyed before the new
        // role's prefab is loaded by role id.
        foreach (Transform child in characterPos)
        {
            Destroy(child.gameObject);
        }
        characterPrefab = Instantiate(Resources.Load<GameObject>("Characters/character_" + curRole.Id), Vector3.zero, Quaternion.identity);

        var tex = (Texture2D)Resources.Load("Material/Character/mat_" + data.Id);
        // The skin's texture, loaded by skin id, goes on the renderer of the model's second child;
        // Renderer.material gives this instance its own material copy.
        characterPrefab.transform.GetChild(1).GetComponent<Renderer>().material.mainTexture = tex;

        // Spawned at the world origin, then parented and its local position and rotation zeroed so
        // the model sits exactly at characterPos.
        characterPrefab.transform.SetParent(characterPos);
        characterPrefab.transform.localPosition = Vector3.zero;
        characterPrefab.transform.localEulerAngles = Vector3.zero;       
    }

    /// <summary>
    /// Compares a requirement a with the player's amount b: a cost of 500 gold against 300 held
    /// disables the button and shows bTxt, while 500 against 800 keeps it enabled with aTxt. A
    /// button that is already disabled is left untouched.
    /// </summary>
    void SetUnlockBtn(Button btn, int a, int b, string aTxt, string bTxt)
    {
        if (btn.interactable)
        {
            btn.interactable = a <= b ? true : false;
            btn.transform.GetChild(0).GetComponent<Text>().text = a <= b ? aTxt : bTxt;
        }
    }

    private void OnClickRoleSkin()
    {
        GameObject obj = EventSystem.current.currentSelectedGameObject;
        curRoleSkin = obj.transform.parent.GetComponent<StoreRoleSkinContr>().skinData;

        SetRoleSkin(curRoleSkin);
    }

    private void ShowWeapon(int id)
    {
        // Reads weaponIndex; the id argument is not used.
        curWeapon = weaponList[weaponIndex];

        // The weapon image is loaded by weapon id; each stat is divided by 10 for its slider, e.g.
        // Damage 7 gives 0.7.
        weaponImg.sprite = Resources.Load<Sprite>("UI/Weapon/weapon_"+curWeapon.Id);
        damageTxt.value = curWeapon.Damage / 10f;
        precisionTxt.value = curWeapon.Precision / 10f;
        speedTxt.value = curWeapon.Speed / 10f;
        clipsizeTxt.text = curWeapon.Clipsize + "";
        nameTxt.text = curWeapon.Name;

        // Every weapon change restarts the strip easing toward the same fixed y.
        target = 230.85f;
        needMove = true;

        ShowWeaponSkinList();
    }

    private void ShowWeaponSkinList()
    {
        for (int i = 0; i < weaponSkinPanel.childCount; i++)
        {
            Destroy(weaponSkinPanel.GetChild(i).gameObject);
        }

        // num counts strip cells: one blank, each skin, one blank, so 3 skins give 5 cells and a
        // grow-only height of 5 * 152.51 = 762.55.
        int num = 0;

        num++;
        GameObject leadingBlank = Instantiate(Resources.Load<GameObject>("Prefabs/storeWeapon"), weaponSkinPanel);
        leadingBlank.GetComponent<StoreWeaponContr>().Hide();

        curWeaponSkinList.Clear();
        if (curWeapon.Weaponskinlist != null)
        {

            for (int i = 0; i < curWeapon.Weaponskinlist.Count; i++)
            {
                num++;
                GameObject wsObj = Instantiate(Resources.Load<GameObject>("Prefabs/storeWeapon"), weaponSkinPanel);
                wsObj.GetComponent<StoreWeaponContr>().Init(curWeapon.Weaponskinlist[i], weaponModule);

                curWeaponSkinList.Add(curWeapon.Weaponskinlist[i]);

            }
        }
        num++;
        GameObject trailingBlank = Instantiate(Resources.Load<GameObject>("Prefabs/storeWeapon"), weaponSkinPanel);
        trailingBlank.GetComponent<StoreWeaponContr>().Hide();

        if (weaponSize.sizeDelta.y <= num * weaponHeight)
        {
            weaponSize.sizeDelta = new Vector2(weaponSize.sizeDelta.x, num * weaponHeight);
        }

        // Selects the first real skin; the lock button is enabled while IsSkinLock reports that
        // skin as locked.
        curWeaponSkin = curWeaponSkinList[0];
        weaponLockBtn.interactable = weaponModule.IsSkinLock(curWeaponSkin.Id);
        weaponLockBtn.transform.GetChild(0).GetComponent<Text>().text = weaponModule.IsSkinLock(curWeaponSkin.Id) ? "解锁" : "已解锁";
    }

    public void OnPointerDown()
    {
        // Stops easing so Update does not pull the strip while it is being dragged.
        needMove = false;
    }

    public void OnPointerUp()
    {
        float mod = (weaponSkinPanel.localPosition.y) % weaponHeight;
        float num = Mathf.Floor((weaponSkinPanel.localPosition.y) / weaponHeight);

        mod = mod > (weaponList.Count + 2) ? (weaponList.Count + 2) : mod;
        mod = mod < 0 ? 0 : (weaponList.Count + 2);

        num = mod >= 76f ? num + 1f : num;
        // Keeps the snap on a real skin, cells 1 to the skin count, when dragged past either end.
        num = num < 1 ? 1 : num > curWeaponSkinList.Count ? curWeaponSkinList.Count : num;
        // Goal y for the chosen cell, e.g. num 2 gives 2 * 152.51 + 76 = 381.02; needMove at the
        // end lets Update ease the strip there.
        target = num * weaponHeight + 76f;

        // num is a strip cell and cell 0 is the leading blank, so cell num holds skin num - 1.
        curWeaponSkin = curWeaponSkinList[(int)num - 1];
        weaponLockBtn.interactable = weaponModule.IsSkinLock(curWeaponSkin.Id);
        weaponLockBtn.transform.GetChild(0).GetComponent<Text>().text = weaponModule.IsSkinLock(curWeaponSkin.Id) ? "解锁" : "已解锁";

        // Same first-non-zero order as for role skins: status, level, gold, diamond.
        if (curWeaponSkin.Unlockstatus != 0)
        {
            weaponLockTxt.text = "默认解锁";
        }
        else if (curWeaponSkin.Unlocklevel != 0)
        {
            weaponLockTxt.text = "Lv."+(curWeaponSkin.Unlocklevel+accountModule.initLevel)+"解锁";
            SetUnlockBtn(weaponLockBtn, curWeaponSkin.Unlocklevel, accountModule.GetPlayerData().Level, "解锁", "等级不足");
        }
        else if (curWeaponSkin.Unlockgold != 0)
        {
            weaponLockTxt.text = curWeaponSkin.Unlockgold + "金币解锁";
            SetUnlockBtn(weaponLockBtn, curWeaponSkin.Unlockgold, accountModule.GetPlayerData().Gold, "解锁", "金币不足");
        }
        else if (curWeaponSkin.Unlockdiamond != 0)
        {
            weaponLockTxt.text = curWeaponSkin.Unlockdiamond + "钻石解锁";
            SetUnlockBtn(weaponLockBtn, curWeaponSkin.Unlockdiamond, accountModule.GetPlayerData().Diamond, "解锁", "钻石不足");
        }

        needMove = true;
    }

    public void OnUnlockWeaponSkin()
    {
        if (weaponModule.UnlockWeaponSkin(curWeaponSkin))
        {
            // Rebuilding the list resets selection to the first skin, so the unlocked one is put back.
            WeaponSkinData unlocked = curWeaponSkin;
            ShowWeaponSkinList();
            curWeaponSkin = unlocked;
            weaponLockBtn.interactable = false;
            weaponLockBtn.transform.GetChild(0).GetComponent<Text>().text =  "已解锁" ;
        }
    }

    public void OnUnlockRoleSkin()
    {
        // Buying the role comes first; only a skin of an owned role can be bought.
        if (!roleModule.IsHaveRole(curRole.Id))
        {
            if (roleModule.UnlockRole(curRole))
            {
                roleLockBtn.interactable = false;
                roleLockBtn.transform.GetChild(0).GetComponent<Text>().text = "已解锁";
            }
        }
        else
        {
            if (roleModule.UnlockRoleSkin(curRoleSkin.Id))
            {
                // After a skin unlock its gold and diamond prices are passed negated, e.g. 200
                // gold and 0 diamonds become AddGoldAndDiamond(-200, 0).
                accountModule.AddGoldAndDiamond(-curRoleSkin.Unlockgold, -curRoleSkin.Unlockdiamond);
                roleLockBtn.interactable = false;
                roleLockBtn.transform.GetChild(0).GetComponent<Text>().text = "已解锁";
            }
        }
        
        // Rebuilds the role and skin cells and reruns SetRoleSkin with the same curRole and
        // curRoleSkin, so the button and labels are recomputed from module state.
        ShowRoleList();
    }

    public void OnRole()
    {
        tip.localPosition = new Vector3(-294f, 81f, 0);
        role.SetActive(true);
        weapon.SetActive(false);        
        ShowRoleList();
    }

    public void OnWeapon()
    {
        tip.localPosition = new Vector3(-294f, -60f, 0);
        role.SetActive(false);
        weapon.SetActive(true);
        weaponIndex = 0;
        ShowWeapon(weaponIndex);
    }

    public void OnLastWeapon()
    {
        // Stays at 0 on the first weapon; ShowWeapon still runs, which rebuilds the strip and
        // restarts its easing.
        if(weaponIndex > 0)
        {
            weaponIndex--;
        }
        ShowWeapon(weaponIndex);
    }

    public void OnNextWeapon()
    {
        if (weaponIndex < weaponList.Count - 1)
        {
            weaponIndex ++;
        }
        ShowWeapon(weaponIndex);
    }

    void ChangeTip(Transform parent)
    {
        // Reparents first, because the position set next is local to the new parent.
        tip.SetParent(parent);
        tip.localPosition = new Vector3(-79.9f, -30.6f, 0);
    }

    public void OnDrag()
    {
        // Each drag call turns the model about world Y by ten times the negated mouse X axis, e.g.
        // an axis value of 0.5 turns it -5 degrees; it needs the model created by SetRoleSkin.
        axisX = -Input.GetAxis("Mouse X");
        characterPrefab.transform.Rotate(new Vector3(0, axisX, 0) * 10, Space.World);
    }

    private void OnDisable()
    {
        // Pairs with the subscription in OnEnable.
        accountModule.UpdateInfoEvent -= UpdateInfo;
    }

}
