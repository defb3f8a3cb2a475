/*
 * Holds the game's sound and music settings in one static struct, saved as JSON in PlayerPrefs.
 * The static constructor runs on first use and either writes defaults or loads the stored copy, so
 * any read already sees saved values. Each of the four static properties changes the struct field,
 * saves it, then raises OnChangeSetting so listeners such as volume loaders apply it again.
 */
using UnityEngine;
using System;

[AddComponentMenu("Audio/AudioData")]
public static class AudioData
{
    private const string keySavePrefs = "CustomAudioSetting";
    /// <summary>
    /// Raised after any setter changes a value; it passes no data, so subscribers read audioSetting
    /// themselves.
    /// </summary>
    public static event Action OnChangeSetting;

    /// <summary>
    /// Writing members of this field directly skips both the save and the event; use the properties
    /// to change settings.
    /// </summary>
    public static AudioCustumSetting audioSetting;

    [Serializable]
    public struct AudioCustumSetting
    {
        public bool enableSound;
        public bool enableMusic;
        public float volumeSound;
        public float volumeMusic;

        public AudioCustumSetting(bool _enableSound, bool _enableMusic, float _volumeSound, float _volumeMusic)
        {
            enableSound = _enableSound;
            enableMusic = _enableMusic;
            volumeSound = _volumeSound;
            volumeMusic = _volumeMusic;
        }
    }

    /// <summary>
    /// On first run this stores sound and music enabled at volume 1, so the key exists from then
    /// on.
    /// </summary>
    static AudioData()
    {
        if (!PlayerPrefs.HasKey(keySavePrefs))
        {
            audioSetting = new AudioCustumSetting(true, true, 1, 1);
            SaveAudioOptions();
        }
        else
        {
            LoadAudioOptions();
        }
    }

    public static void SaveAudioOptions()
    {
        string data = JsonUtility.ToJson(audioSetting);
        PlayerPrefs.SetString(keySavePrefs, data);
    }

    public static void LoadAudioOptions()
    {
        string data = PlayerPrefs.GetString(keySavePrefs);
        audioSetting = JsonUtility.FromJson<AudioCustumSetting>(data);
    }

    public static void CallEventChangeSetting()
    {
        if (OnChangeSetting != null)
            OnChangeSetting();
    }

    public static float volumeMusic
    {
        set
        {
            audioSetting.volumeMusic = value;
            SaveAudioOptions();
            CallEventChangeSetting();
        }
        get { return audioSetting.volumeMusic; }
    }

    public static float volumeSound
    {
        set
        {
            audioSetting.volumeSound = value;
            SaveAudioOptions();
            CallEventChangeSetting();
        }
        get { return audioSetting.volumeSound; }
    }

    public static bool enableSound
    {
        set
        {
            audioSetting.enableSound = value;
            SaveAudioOptions();
            CallEventChangeSetting();
        }
        get { return audioSetting.enableSound; }
    }

    public static bool enableMusic
    {
        set
        {
            audioSetting.enableMusic = value;
            SaveAudioOptions();
            CallEventChangeSetting();
        }
        get { return audioSetting.enableMusic; }
    }


}
