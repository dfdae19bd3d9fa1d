using UnityEngine;

/// <summary>
/// The GUI skins, by index.
/// </summary>
public class StyleManager : MonoBehaviour
{
    public GUISkin[] skins;

    public GUISkin GetSkin(int index)
    {
        return skins[index];
    }
}
