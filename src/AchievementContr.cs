/*
 * Fills one achievement entry with its sprite and title. An achievement counts as reached when
 * IsAlready is true: it then shows without the assigned material, and the button shows only while
 * IsReceive is false. Otherwise it uses the material and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementContr : MonoBehaviour
{
    public Image img;
    public Text dec;
    public GameObject btn;
    public Material mat;

    int m_id;
    AchievementModule achievementModule;

    public void Init(AchievementData data, AchievementModule module)
    {
        m_id = data.Id;
        achievementModule = module;
        img.sprite = Resources.Load<Sprite>("UI/Achievement/achievement_" + data.Id);
        dec.text = data.Title;
        if (achievementModule.IsAlready(data.Id))
        {
            img.material = null;
            btn.SetActive(!achievementModule.IsReceive(data.Id));
        }
        else
        {
            btn.SetActive(false);
            img.material = mat;
        }

    }
    public void OnReceive()
    {
        // When GetAward returns false the button stays visible, so the claim can be tried again.
        btn.SetActive(!achievementModule.GetAward(m_id));
    }
}
