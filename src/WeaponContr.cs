/*
 * Shows a weapon card whose child scales by vertical position, peaking at 1 at y 335.9. ChangeSkin
 * swaps the sprite to a path built from the weapon id and the skin id.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponContr : MonoBehaviour
{
    public Transform child;
    public Image image;

    float scale;
    const float POSITIONY = 335.9f;

    public WeaponSkinData weaponData;

    void Awake()
    {
        scale = 0;
    }

    void Update()
    {
        scale = transform.position.y < POSITIONY ? transform.position.y / POSITIONY : (POSITIONY * 2 - transform.position.y) / POSITIONY;
        child.localScale = new Vector3(scale, scale, scale);
    }

    public void Init(WeaponSkinData data)
    {
        weaponData = data;
        image.sprite = Resources.Load<Sprite>("UI/Weapon/weapon_" + data.Id);
        child.localScale = new Vector3(0,0,0);
    }

    public void HideChild()
    {
        child.gameObject.SetActive(false);
    }
    public void ChangeSkin(int id)
    {
        // For example, weapon 3 with skin 2 loads "UI/Weapon/weapon_3_2". Init must run first, or
        // weaponData is null.
        image.sprite = Resources.Load<Sprite>("UI/Weapon/weapon_"+weaponData.Id+"_"+ id);
    }
}
