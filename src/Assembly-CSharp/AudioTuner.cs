/*
 * Binds a volume tuner and an on/off toggle to either the music or the sound settings in
 * AudioData, chosen by type: OnEnable loads the stored values and subscribes, OnDisable
 * unsubscribes, and each change is written straight back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioTuner : MonoBehaviour
{
    public TypeAudio type;
    public Toggle toggleMute;
    public TunerByButtons volumeTuner;

    void OnEnable()
    {
        volumeTuner.ValueTuner = (type == TypeAudio.music) ? AudioData.volumeMusic : AudioData.volumeSound;
        volumeTuner.OnChangeValue += OnChangeVolume;

        // Toggle on means the audio is enabled, not muted.
        toggleMute.isOn = (type == TypeAudio.music)? AudioData.enableMusic : AudioData.enableSound;
        // The listener is added after isOn is set, so loading the stored value does not call
        // OnMuteChange.
        toggleMute.onValueChanged.AddListener(OnMuteChange);
    }

    void OnDisable()
    {
        volumeTuner.OnChangeValue -= OnChangeVolume;
        toggleMute.onValueChanged.RemoveListener(OnMuteChange);
    }

    private void OnChangeVolume(float volume)
    {
        if(type == TypeAudio.music)
        {
            AudioData.volumeMusic = volume;
        }
        else
        {
            AudioData.volumeSound = volume;
        }
    }

    private void OnMuteChange(bool muteState)
    {
        if(type == TypeAudio.music)
        {
            AudioData.enableMusic = muteState;
        }
        else
        {
            AudioData.enableSound = muteState;
        }
    }


    
}
