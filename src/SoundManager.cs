/*
 * Holds one lazily created SoundManager and pushes the effect volume onto its listed AudioSources.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the effect volume and applies it to the effect sources.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;

    public List<AudioSource> effectSources = new List<AudioSource>();

    public float effectVolume = 1;

    public static SoundManager Instance()
    {
        // Unity's == also treats a destroyed instance as null, so a new one is made in that case.
        if (instance == null)
        {
            instance = new GameObject("SoundManager").AddComponent<SoundManager>();
        }
        return instance;
    }

    public void ChangeEffectSoundMusic(float volume)
    {
        effectVolume = volume;
        // Sources added to the list later keep their own volume until this is called again.
        foreach (AudioSource source in effectSources)
        {
            source.volume = volume;
        }
    }
}
