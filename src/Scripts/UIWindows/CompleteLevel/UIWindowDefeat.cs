/// <summary>
/// On every defeat it resets the static victory streak and counts consecutive defeats; each second
/// one in a row triggers an interstitial ad and resets the count. While the ad flow runs, TryShowAD
/// locks the window buttons and shows the processing screen. It releases both on every outcome
/// except Opened. The reward callback passed in is empty, so the ad grants nothing.
/// OnCompleteUpScore also unlocks the buttons once the inherited score update finishes.
/// </summary>
public class UIWindowDefeat : UIWindowCompleteLevel
{
    /// <summary>
    /// Static, so the count outlives each window instance and carries over between defeats.
    /// </summary>
    public static int countDefeatInRow;

    protected override void Start()
    {
        base.Start();
        UIWindowVictory.countVictoryInRow = 0;
        countDefeatInRow++;

        // Example: the first defeat makes it 1, no ad. The second makes it 2, so the ad is
        // requested and the count goes back to 0. The third makes it 1 again.
        if (countDefeatInRow == 2)
        {
            TryShowAD(OnCompleteShowForcedAD);
            // Reset right after the request, whatever the ad's outcome.
            countDefeatInRow = 0;
        }
    }

    private void OnCompleteShowForcedAD()
    {
        
    }

    protected override bool isVictory => false;
    protected override ID_Window idWindow => ID_Window.WindowDefeat;

    protected override void OnCompleteUpScore()
    {
        base.OnCompleteUpScore();
        SetInteractibleButtons(true);
    }

    /// <summary>
    /// awardMethod runs only on Finished. Opened returns without unlocking because a later event
    /// such as Closed or Finished does that.
    /// </summary>
    private void TryShowAD(System.Action awardMethod)
    {
        SetInteractibleButtons(false);
        GeneralManager.ShowProcessingScreen();
        InternetTools.CheckInternet(delegate (bool success)
        {
            if (success)
            {
                MyGoogleMobileAds.instance.RequestInterstitiaAD(delegate (ADSCallBack adsCallback)
                {
                    if (adsCallback == ADSCallBack.Loaded)
                    {
                        UnityEngine.Debug.Log("on ad Loaded");
                        MyGoogleMobileAds.instance.ShowInterstitialAD();
                    }
                    else if (adsCallback == ADSCallBack.FailedToLoad)
                    {
                        UnityEngine.Debug.Log("on ad FailedToLoad");
                        SetInteractibleButtons(true);
                        GeneralManager.HideProcessingScreen();
                    }
                    else if (adsCallback == ADSCallBack.Opened)
                    {
                        return;
                    }
                    else if (adsCallback == ADSCallBack.Closed
                        || adsCallback == ADSCallBack.LeaveApp)
                    {
                        UnityEngine.Debug.Log("on ad Closed Opened LeaveApp");
                        SetInteractibleButtons(true);
                        GeneralManager.HideProcessingScreen();
                    }
                    else if (adsCallback == ADSCallBack.Finished)
                    {
                        awardMethod();
                        SetInteractibleButtons(true);
                        GeneralManager.HideProcessingScreen();
                    }
                });
            }
            else
            {
                // With no internet the ad is skipped and the window is unlocked at once.
                GeneralManager.HideProcessingScreen();
                SetInteractibleButtons(true);
            }
        });
    }
}
