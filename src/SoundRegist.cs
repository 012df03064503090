/*
 * Maps sound types to clips through two inspector lists, one for effects and one for music.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundRegist : MonoBehaviour
{
    [SerializeField] private List<Sound> audioList;
    [SerializeField] private List<Sound> musicList;

    /// <summary>
    /// Uses a linear search: the first entry with the type wins, and null means no clip is
    /// registered for that type.
    /// </summary>
    public AudioClip GetAudio(SoundType soundType)
    {
        foreach (Sound i in audioList)
        {
            if (i.soundType == soundType)
            {
                return i.audioClip;
            }
        }

        return null;
    }

    public AudioClip GetMusic(SoundType soundType)
    {
        foreach (Sound i in musicList)
        {
            if (i.soundType == soundType)
            {
                return i.audioClip;
            }
        }

        return null;
    }
}

/// <summary>
/// Serializable so that entries can be edited in the inspector lists.
/// </summary>
[System.Serializable]
public class Sound
{
    public SoundType soundType;
    public AudioClip audioClip;
}
