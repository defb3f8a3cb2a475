/*
 * Runs the startup sequence after a delay: check internet, sign in to Google Play Games, pull the
 * cloud save until one pull succeeds, then load the GamePlay scene. Each step hands control to the
 * next through callbacks. Every failure shows a dialog whose buttons both still load GamePlay.
 */
using System.Collections;
using UnityEngine;

public class FirstSceneManager : MonoBehaviour
{
    public float deley = 2;

    [SerializeField]
    private string m_FailToConnectToGooglePlay = "google_play_connection_error";

    [SerializeField]
    private string m_FailToConnectToAppStore = "app_store_connection_error";

    IEnumerator Start()
    {
        yield return new WaitForSeconds(deley);
        InternetTools.CheckInternet(OnCompleteCheckInternet);
    }

    private void OnCompleteCheckInternet(bool success)
    {
        if (success)
        {
            GPS_Manager.InitAndSignIn(OnCompleteSingIn);
        }
        else
        {
            ShowGooglePlayConnectionErrorWindow();
        }
    }

    private void OnCompleteSingIn(bool success)
    {
        if (success)
        {
            // Later launches skip the cloud pull and go straight to gameplay once a pull has
            // succeeded.
            if (!GPS_CloudSaver.IsFirstRunPulledSaveFromCloud)
            {
                GPS_CloudSaver.OnDataLoadedFromCloud += GPS_CloudSaver_OnDataLoadedFromCloud;
                GPS_CloudSaver.PullGameDataFromCloud();
            }
            else
            {
                LoadGamePlayScene();
            }
        }
        else
        {
            ShowGooglePlayConnectionErrorWindow();
        }
    }

    private void GPS_CloudSaver_OnDataLoadedFromCloud(bool success)
    {
        if (success)
        {
            // The flag is set only on success, so a failed pull is tried again next launch;
            // gameplay loads either way.
            GPS_CloudSaver.IsFirstRunPulledSaveFromCloud = true;
        }

        GPS_CloudSaver.OnDataLoadedFromCloud -= GPS_CloudSaver_OnDataLoadedFromCloud;

        LoadGamePlayScene();
    }

    private void ShowGooglePlayConnectionErrorWindow()
    {
        string message = string.Empty;

        message = LocalizationFacade.GetTextById(m_FailToConnectToGooglePlay);

        UIWindowConfirm uIWindowDialogOK = UIFactory.MakeWindow<UIWindowConfirm>(ID_Window.UIWindowDialogOK,
            () => { LoadGamePlayScene(); return; });

        // An empty localized string leaves the window's own message in place.
        if (!string.IsNullOrEmpty(message))
            uIWindowDialogOK.textMessage.text = message;

        uIWindowDialogOK.OnClickNot += () => { LoadGamePlayScene(); return; };
    }

    private static void LoadGamePlayScene()
    {
        GeneralManager.LoadGamePlay();
    }
}
