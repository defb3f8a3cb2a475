/*
 * Pause window that pauses every AudioSource in the scene when it starts and resumes them when it
 * closes through either base close path. Continue and Menu close it, and Menu then switches to the
 * meta-game state. Restart closes it and opens a confirmation: yes restarts the scene, no reopens
 * a pause window. Settings hides this window and unpauses the music player until settings closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : UIWindow
{

    public Button buttonContinue;
    public Button buttonRestart;
    public Button buttonMenu;
    public Button buttonSetting;

    bool soundMuteState;
    bool musicMuteState;

    /// <summary>
    /// Snapshot taken in PauseAllSounds, so UnPauseAllSounds resumes exactly the sources paused
    /// then; sources destroyed in between are skipped by the null check.
    /// </summary>
    AudioSource[] allSoundInScene;

    protected override void Start()
    {
        base.Start();
        buttonContinue.onClick.AddListener(OnClickContinue);
        buttonRestart.onClick.AddListener(OnClickRestart);
        buttonSetting.onClick.AddListener(OnClickOpenSetting);
        buttonMenu.onClick.AddListener(OnClickMenu);

        PauseAllSounds();
    }

    protected override void CallBackHideDestoyWindow()
    {
        base.CallBackHideDestoyWindow();
        UnPauseAllSounds();
    }

    protected override void HideAndDestoyWindow()
    {
        base.HideAndDestoyWindow();
        UnPauseAllSounds();
    }


    void PauseAllSounds()
    {
        allSoundInScene = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < allSoundInScene.Length; i++)
        {
            allSoundInScene[i].Pause();
        }
    }

    void UnPauseAllSounds()
    {

        for (int i = 0; i < allSoundInScene.Length; i++)
        {
            if (allSoundInScene[i] != null)
                allSoundInScene[i].UnPause();
        }

    }

    void OnClickContinue()
    {
        CallBackHideDestoyWindow();
    }

    void OnClickMenu()
    {
        CallBackHideDestoyWindow();
        GamePlayManager.instance.ToMetaGameState();
    }

    void OnClickRestart()
    {
        HideAndDestoyWindow();

        // OnCompleteWork runs before the restart. The decline path builds a new pause window with
        // that same callback, because this one was already closed by HideAndDestoyWindow.
        GameObject newWindow = UIFactory.MakeWindow(ID_Window.UIWindowConfirm, () =>
        {
            OnCompleteWork();
            GamePlayManager.instance.RestartScene();
        });

        UIWindowConfirm confirm = newWindow.GetComponent<UIWindowConfirm>();
        confirm.textMessage.text = LocalizationFacade.GetTextById(idQuestionRestart);
        confirm.OnClickNot += () =>
        {
            UIFactory.MakeWindow(ID_Window.WindowPause, OnCompleteWork);

        };
    }

    void OnClickOpenSetting()
    {
        MusicBox.PlaySoundClick();
        MusicBox.instance.audioPlayer.UnPause();
        gameObject.SetActive(false);

        UIFactory.MakeWindow(ID_Window.WindowSetting, () =>
        {
            MusicBox.instance.audioPlayer.Pause();
            gameObject.SetActive(true);
        });
    }

    const string idQuestionRestart = "QuestionRestart";

}
