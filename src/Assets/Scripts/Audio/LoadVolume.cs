/*
 * Applies the global audio settings to one AudioSource by scaling the inspector volume with the
 * sound or music setting. It applies them again whenever AudioData raises its change event while
 * this component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LoadVolume : MonoBehaviour
{
    public TypeAudio typeAudio;
    private AudioSource m_audioSource;
    private float startValueVolume = 1.0f;

    private void OnEnable()
    {
        GetSettingFromAudionData();
        AudioData.OnChangeSetting += GetSettingFromAudionData;
    }

    private void OnDisable()
    {
        AudioData.OnChangeSetting -= GetSettingFromAudionData;
    }

    void Awake()
    {
        m_audioSource = GetComponent<AudioSource>();
        // Captured in Awake, which runs before OnEnable, so the designer's volume is the
        // full-scale reference: 0.5 here with volumeSound 0.8 gives 0.4.
        startValueVolume = m_audioSource.volume;
    }

    public void GetSettingFromAudionData()
    {
        if (typeAudio == TypeAudio.sound)
            m_audioSource.volume =
                AudioData.audioSetting.enableSound ? AudioData.audioSetting.volumeSound * startValueVolume : 0;
        else if (typeAudio == TypeAudio.music)
            m_audioSource.volume =
                AudioData.audioSetting.enableMusic ? AudioData.audioSetting.volumeMusic * startValueVolume : 0;

        m_audioSource.mute = !(typeAudio == TypeAudio.sound ? AudioData.audioSetting.enableSound : AudioData.audioSetting.enableMusic);
    }


}
