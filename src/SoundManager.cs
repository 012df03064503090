/*
 * Plays music and sound effects on two separate audio sources, taking their volumes from
 * PlayerData when e_initData fires and whenever a change method is called.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public SoundRegist soundRegist;
    public AudioSource audioAS;
    public AudioSource musicAS;

    protected override void Awake()
    {
        base.Awake();
        EventCenter.AddListener("e_initData", InitData);
    }

    void InitData()
    {
        ChangeMusicVolume();
        ChangeAudioVolume();
    }

    //改变背景音乐大小
    public void ChangeMusicVolume()
    {
        musicAS.volume = PlayerData.music;
    }

    //改变音效大小
    public void ChangeAudioVolume()
    {
        audioAS.volume = PlayerData.audio;
    }

    public void PlayMusic(SoundType soundType, bool isLoop = true)
    {
        musicAS.clip = soundRegist.GetMusic(soundType);
        // Loop is set on every call, so a non-looping request also clears a loop left from an
        // earlier track.
        if (isLoop)
        {
            musicAS.loop = true;
        }
        else
        {
            musicAS.loop = false;
        }

        musicAS.Play();
    }

    public void PlayAudio(SoundType soundType)
    {
        audioAS.clip = soundRegist.GetAudio(soundType);
        // Plays one effect at a time, so a new clip cuts off the one still playing.
        if (audioAS.isPlaying)
        {
            audioAS.Stop();
        }

        audioAS.Play();
    }
}
