/*
 * Shows a role card whose child scales by horizontal position. The scale peaks at 1 at x 750 and
 * falls to 0 at x 0 and at x 1500.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleContr : MonoBehaviour {

    public Transform child;
    public Image image;

    float scale;
    const float POSITIONX = 750;

    public RoleData role;


    void Awake()
    {
        scale = 0;
    }

    void Update()
    {
        // For example, x 375 gives 375/750 = 0.5, and x 1125 gives (1500-1125)/750 = 0.5. Past
        // 1500 or below 0 the scale turns negative.
        scale = transform.position.x < POSITIONX ? transform.position.x / POSITIONX : (POSITIONX * 2 - transform.position.x) / POSITIONX;
        child.localScale = new Vector3(scale, scale, scale);
    }

    public void Init(RoleData data)
    {
        role = data;
        image.sprite = Resources.Load<Sprite>("UI/Role/role_" + data.Id);
    }

    public void HideChild()
    {
        child.gameObject.SetActive(false);
    }
    public void ChangeSkin(int id)
    {
        image.sprite = Resources.Load<Sprite>("UI/Role/skin_" + id);
    }
}
