/*
 * Restores graphics quality and volume settings from PlayerPrefs into the toggles and sliders each
 * time the window opens, writing defaults for missing keys, and the change handlers store new
 * values back under the same keys. A stored quality of 0 or 1 maps to QualitySettings level 1 or
 * 6. Music volume is applied directly to the assigned AudioSource, while effect volume goes to
 * SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetWindow : MonoBehaviour
{
    public Text editionTxt;
    public Toggle low;
    public Toggle high;
    public Slider music;
    public Slider effect;
    public AudioSource audioSource;
    private AccountModule accountModule;

    void Awake()
    {
        accountModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<AccountModule>();


    }

    void OnEnable()
    {
        editionTxt.text = accountModule.version;
        if (PlayerPrefs.HasKey("quality"))
        {
            int quality = PlayerPrefs.GetInt("quality");
            low.isOn = quality == 0 ? true : false;
            high.isOn = quality == 1 ? true : false;
            // A stored 0 turns the low toggle on and selects level 1; a stored 1 turns the high
            // toggle on and selects level 6.
            QualitySettings.SetQualityLevel(quality == 0 ? 1 : 6);
        }
        else
        {
            PlayerPrefs.SetInt("quality", 1);
            QualitySettings.SetQualityLevel(6);
            low.isOn = false;
            high.isOn = true;
        }
        float musicV = 1;
        float effectV = 10;
        if (PlayerPrefs.HasKey("musicVolume"))
        {
            musicV = PlayerPrefs.GetFloat("musicVolume");
        }
        // When effectVolume is missing, both keys are written, with musicVolume taking the value
        // already read or its default of 1.
        if (PlayerPrefs.HasKey("effectVolume"))
        {
            effectV = PlayerPrefs.GetFloat("effectVolume");
        }
        else
        {
            PlayerPrefs.SetFloat("musicVolume", musicV);
            PlayerPrefs.SetFloat("effectVolume", effectV);
        }
        music.value = musicV;
        effect.value = effectV;
        audioSource.volume = musicV;
    }

    public void OnLowChanged(bool isOn)
    {
        // Stores 0 while low is on and 1 once it is switched off, matching the values OnEnable
        // reads back.
        int quality = isOn == true ? 0 : 1;
        PlayerPrefs.SetInt("quality", quality);
        QualitySettings.SetQualityLevel(1);
    }
    public void OnHighChanged(bool isOn)
    {
        int quality = isOn == false ? 0 : 1;
        PlayerPrefs.SetInt("quality", quality);
        QualitySettings.SetQualityLevel(6);
    }

    public void SetMusicVolume(Slider s)
    {
        audioSource.volume = s.value;
        PlayerPrefs.SetFloat("musicVolume", s.value);
    }

    public void SetSoundVolume(Slider s)
    {
        PlayerPrefs.SetFloat("effectVolume", s.value);
        SoundManager.Instance().ChangeEffectSoundMusic(s.value);
    }
}
