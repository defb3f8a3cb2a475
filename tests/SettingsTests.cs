/*
 * Drives the running game through clicks on named buttons and checks the settings window. A
 * language change rewrites shown texts at once and survives a restart. Music volume and mute act
 * on the music player but not on the click sound, and they are read back after a reset. The music
 * clip swaps between the base and battle tracks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    static void StartBase()
    {
        Game.Start("GamePlay", save =>
        {
            save.SetAbstractStringState(true, "AllTutorialsCompleted");
            save.WallUpgrade = 0;
            save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.Slot_0);
        });
    }

    /// <summary>
    /// Returns the first loaded component of type T whose object has this name, or null when none
    /// matches, since Array.Find then yields the default.
    /// </summary>
    static T Named<T>(string name) where T : Component
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
    }

    /// <summary>
    /// Throws if the button is missing or its target graphic is not an Image; the volume test
    /// compares these sprites to tell lit steps from unlit ones.
    /// </summary>
    static Sprite Lit(string button)
    {
        return ((Image)Named<Button>(button).targetGraphic).sprite;
    }

    [Fact]
    public void EnglishThenBackToRussianChangesTheShownTextsAtOnceAndTheChoiceIsKept()
    {
        StartBase();
        Assert.True(Host.Click("buttonSetting"));
        var setting = Game.Find<UIWindowSetting>();
        // The starting language is Russian, so one press of the next arrow gives English and one
        // press of the previous arrow gives Russian again.
        Assert.Equal("Russian", setting.languageNameLabel.text);

        Assert.True(Host.Click("buttonNextLanguage"));
        Assert.Equal("English", Game.Save.CurrentLanguage);
        Assert.Equal("English", setting.languageNameLabel.text);
        Assert.Equal("English", setting.languageImage.sprite.name);
        Assert.Contains("text title: Settings", Host.Show());
        // The wall button lies outside the settings window, so this shows the switch reaching
        // other texts without a reload.
        Assert.Equal("Upgrade", Game.Find<UIWall>().textButtonTitle.text);
        Assert.True(Host.Click("buttonClose"));
        Engine.Run(1);
        Assert.Null(Game.Find<UIWindowSetting>());
        Assert.Contains("Season 1   Level 1", Host.Show());

        // The level label is still English after the restart, which shows the choice was stored.
        Game.Restart("GamePlay");
        Assert.Contains("Season 1   Level 1", Host.Show());
        Assert.True(Host.Click("buttonSetting"));
        Assert.True(Host.Click("buttonPreviousLanguage"));
        Assert.Equal("Russian", Game.Find<UIWindowSetting>().languageNameLabel.text);
        Assert.Equal("Улучшить", Game.Find<UIWall>().textButtonTitle.text);
        Assert.True(Host.Click("buttonClose"));
        Engine.Run(1);
        Assert.Contains("Сезон 1   Уровень 1", Host.Show());
    }

    [Fact]
    public void MusicVolumeAndMuteApplyToTheMusicAtOnceAndAreKept()
    {
        // Starts from music and sound on at full volume, so the numbers below do not depend on an
        // earlier test.
        AudioData.audioSetting = new AudioData.AudioCustumSetting(true, true, 1, 1);
        StartBase();
        Assert.True(Host.Click("buttonSetting"));
        Assert.True(Named<AudioSource>("audioClick").isPlaying);
        var music = MusicBox.instance.audioPlayer;
        Assert.True(Host.Click("musicVolume2"));
        // Step 2 gives music 0.4, checked to three decimal places, while the click sound stays at
        // 1; steps 1 and 2 share the lit sprite and step 3 does not.
        Assert.Equal(0.4f, music.volume, 3);
        Assert.Equal(1f, Named<AudioSource>("audioClick").volume);
        Assert.Equal(Lit("musicVolume1"), Lit("musicVolume2"));
        Assert.NotEqual(Lit("musicVolume2"), Lit("musicVolume3"));

        Assert.True(Host.Click("musicOn"));
        Assert.Equal(0f, music.volume);
        Assert.True(music.mute);
        Assert.False(Named<AudioSource>("audioClick").mute);

        // the next start reads the setting back (AudioData's static constructor does it once a process)
        AudioData.audioSetting = new AudioData.AudioCustumSetting(true, true, 1, 1);
        // After the reset, LoadAudioOptions replaces the defaults just set with the stored mute,
        // so the toggle reads off, and one click restores the saved 0.4.
        Engine.Reset();
        AudioData.LoadAudioOptions();
        Engine.LoadSceneNow("GamePlay");
        Engine.Run(1);
        Assert.True(MusicBox.instance.audioPlayer.mute);
        Assert.True(Host.Click("buttonSetting"));
        Assert.False(Named<Toggle>("musicOn").isOn);
        Assert.True(Host.Click("musicOn"));
        Assert.Equal(0.4f, MusicBox.instance.audioPlayer.volume, 3);
        // Static fields outlive the test, so the music volume is put back to 1.
        AudioData.volumeMusic = 1;
    }

    [Fact]
    public void TheMusicSwitchesToABattleTrackWhenTheBattleStartsAndBackOnReturn()
    {
        StartBase();
        var music = MusicBox.instance.audioPlayer;
        Assert.Equal("Base", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.True(Host.Click("buttonPlay"));
        Assert.Equal("Battle", music.clip.name);
        Engine.Run(6);
        Assert.True(Host.Click("pauseButton"));
        Assert.True(Host.Click("buttonMenu"));
        Engine.Run(1);
        Assert.Equal("Base", music.clip.name);
        Assert.True(music.isPlaying);
    }
}
