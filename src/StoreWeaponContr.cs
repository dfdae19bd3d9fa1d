/*
 * Shows one weapon skin in the store, with the lock overlay visible when WeaponModule reports the
 * skin as locked. Each frame it scales the first child by vertical position, peaking at 1 at y
 * 352.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreWeaponContr : MonoBehaviour
{
    public Image skinImg;
    public GameObject lockImg;

    WeaponSkinData skinData;
    WeaponModule weaponModule;

    float scale ;
    const float POSITIONY = 352.4f;

    public void Init(WeaponSkinData data, WeaponModule module)
    {
        skinData = data;
        weaponModule = module;
        lockImg.SetActive(weaponModule.IsSkinLock(data.Id));
        skinImg.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Weapon/weapon_" + data.Id);
        // Starting at zero scale keeps the child invisible until the first Update computes its
        // size.
        transform.GetChild(0).localScale = new Vector3(0,0,0);
    }
    void Update()
    {
        // For example, y 176.2 gives 0.5 and y 704.8 gives 0.
        scale = transform.position.y < POSITIONY ? transform.position.y / POSITIONY : (POSITIONY * 2 - transform.position.y) / POSITIONY;
        transform.GetChild(0).localScale = new Vector3(scale, scale, scale);
    }
    public void Hide()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

}
