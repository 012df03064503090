/*
 * Settings panel that loads the stored music and sound levels into two sliders on init, and writes
 * each slider's value back through PlayerData when its handler is called.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 配置面板
/// </summary>
public class ConfigPanel : BasePanel
{
    public Slider MusicSlider;

    public Slider AudioSlider;

    public override void Init()
    {
        base.Init();
        MusicSlider.value = PlayerData.music;
        AudioSlider.value = PlayerData.audio;
    }

    public void OnMusicSlider()
    {
        PlayerData.SaveMusic(MusicSlider.value);
    }

    public void OnAudioSlider()
    {
        PlayerData.SaveAudio(AudioSlider.value);
    }
    public void Hide()
    {
        Singleton<UIManager>.Instance.HidePanel(panelName);
    }
}
