/*
 * Extends the level-complete window with the victory flow: a timed star reveal, continue and exit
 * actions that advance the selected level, and an extra offer shown once the money count-up ends.
 * The offer depends on an internet check. When online, the window reports a leaderboard score and
 * offers double coins for watching an interstitial ad. When offline, it offers a casino button,
 * except in the first levels of season 0. A static counter shared across windows forces an ad on
 * every second victory, and TryShowAD keeps the buttons locked and a processing screen up until
 * the ad flow ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIWindowVictory : UIWindowCompleteLevel
{
    public Image[] stars;
    public Sprite spriteEnabledStar;
    public Button buttonContinue;
    public Button buttonToAdditionalFunc;
    public Text textInAdditinalButton;
    public GameObject spicialContentRoot1;
    public GameObject spicialContentRoot2;
    public GameObject rootAdditionalFunc;

    /// <summary>
    /// Static so the count survives between victory windows; it is reset to 0 whenever it reaches 2
    /// in OnCompleteUpScore.
    /// </summary>
    public static int countVictoryInRow;

    protected override bool isVictory => true;
    protected override ID_Window idWindow => ID_Window.WindowVictory;

    private void Awake()
    {
        // The extra-offer area stays hidden until OnCompleteUpScore decides which panel to show.
        rootAdditionalFunc.SetActive(false);
    }

    protected override void Start()
    {
        // base.Start already calls the overridden SetInteractibleButtons, so the continue and
        // extra buttons are locked too before the count-up starts.
        base.Start();
        // A victory ends any defeat streak.
        UIWindowDefeat.countDefeatInRow = 0;

        buttonContinue.onClick.AddListener(OnClickContinue);
        UpdateStartActive();
    }

    protected override void SetInteractibleButtons(bool active)
    {
        base.SetInteractibleButtons(active);

        buttonContinue.interactable = active;
        buttonToAdditionalFunc.interactable = active;
    }

    protected override void OnClickExit()
    {
        base.OnClickExit();
        // The base call has already hidden the window and switched to the meta game state before
        // the next level is selected.
        UserSaves.instance.SelectNextLevel();
    }

    private void OnClickContinue()
    {
        // Stops the star reveal and the count-up before leaving the level.
        StopAllCoroutines();
        LoadNextLevel();
    }

    private void LoadNextLevel()
    {
        UserSaves.instance.SelectNextLevel();
        CallBackHideDestoyWindow();
        GamePlayManager.instance.ToMetaGameState();
    }

    private void UpdateStartActive()
    {
        StartCoroutine(ProgramAddStars());
    }

    private void OnClickToCasino()
    {
        UserSaves.instance.SelectNextLevel();
        gameObject.SetActive(false);
        GeneralManager.LoadCasino();
    }

    protected override void OnCompleteUpScore()
    {
        base.OnCompleteUpScore();

        // The offer depends on connectivity, so the buttons and the offer area are set up only
        // inside the callback.
        InternetTools.CheckInternet(delegate (bool success)
        {
            SetInteractibleButtons(true);
            rootAdditionalFunc.SetActive(true);

            if (success)
            {
                // Example: 12 stars ever, 5 completed levels and 250 factory money report 12 * 5 +
                // 250 / 10 = 85.
                long scores = UserSaves.instance.GetCountRecervedStarsEver() * UserSaves.instance.CountCompletedLevels
                    + UserSaves.instance.MoneyEarnedByFactory / 10;
                GPS_LeaderBoard.ReportValueToLeaderBoard(scores);
                ShowDoubleCoinsPanel();
            }
            else
            {
                TryShowRouletePanel();
            }

            countVictoryInRow++;

            // Every second victory in a row forces an interstitial with no reward, then the streak
            // starts over.
            if (countVictoryInRow == 2)
            {
                TryShowAD(OnCompleteShowForcedAD);
                countVictoryInRow = 0;
            }
        });
    }

    private void OnCompleteShowForcedAD()
    {
        
    }

    private void ShowDoubleCoinsPanel()
    {
        spicialContentRoot1.SetActive(false);
        spicialContentRoot2.SetActive(true);
        // Both panels use the same animator trigger; the two content roots decide which one is
        // visible.
        GetComponent<Animator>().SetTrigger("ShowRoulete");
        textInAdditinalButton.text = LocalizationFacade.GetTextById("DOUBLE COINS");
        buttonToAdditionalFunc.onClick.AddListener(OnClickWathcADS);
    }

    private void TryShowRouletePanel()
    {
        // Levels 0 to 3 of season 0 get no casino offer; the whole offer area is hidden instead.
        if (UserSaves.instance.IndexSelectedLevel <= 3
            && UserSaves.instance.IndexSelectedSeason == 0)
        {
            rootAdditionalFunc.SetActive(false);
            return;
        }

        spicialContentRoot1.SetActive(true);
        spicialContentRoot2.SetActive(false);
        GetComponent<Animator>().SetTrigger("ShowRoulete");
        textInAdditinalButton.text = LocalizationFacade.GetTextById("TRY LUCK");
        buttonToAdditionalFunc.onClick.AddListener(OnClickToCasino);
    }

    private void OnClickWathcADS()
    {
        // Hides the offer panel, then runs the ad flow with the double award as its reward.
        GetComponent<Animator>().SetTrigger("HideRoulete");
        TryShowAD(GiveDoubleAward);
    }

    private void TryShowAD(System.Action awardMethod)
    {
        // Buttons stay locked and the processing screen stays up until the ad flow reaches an end
        // state or the internet check fails.
        SetInteractibleButtons(false);
        GeneralManager.ShowProcessingScreen();
        InternetTools.CheckInternet(delegate (bool success)
        {
            if (success)
            {
                MyGoogleMobileAds.instance.RequestInterstitiaAD(delegate (ADSCallBack adsCallback) 
                {
                    if(adsCallback == ADSCallBack.Loaded)
                    {
                        Debug.Log("on ad Loaded");
                        MyGoogleMobileAds.instance.ShowInterstitialAD();
                    }
                    else if (adsCallback == ADSCallBack.FailedToLoad)
                    {
                        Debug.Log("on ad FailedToLoad");
                        SetInteractibleButtons(true);
                        GeneralManager.HideProcessingScreen();
                    }
                    else if (adsCallback == ADSCallBack.Opened)
                    {
                        // Opened is not an end state: the lock and the processing screen stay
                        // until Closed, LeaveApp or Finished arrives.
                        return;
                    }
                    else if (adsCallback == ADSCallBack.Closed
                        || adsCallback == ADSCallBack.LeaveApp)
                    {
                        Debug.Log("on ad Closed Opened LeaveApp");
                        SetInteractibleButtons(true);
                        GeneralManager.HideProcessingScreen();
                    }
                    else if (adsCallback == ADSCallBack.Finished)
                    {
                        // Only a finished ad grants the reward; closing the ad or leaving the app
                        // early restores the buttons without it.
                        awardMethod();
                        SetInteractibleButtons(true);
                        GeneralManager.HideProcessingScreen();
                    }
                });
            }
            else
            {
                GeneralManager.HideProcessingScreen();
                SetInteractibleButtons(true);
            }
        });
    }

    /// <summary>
    /// Handles ad states the same way as the callback in TryShowAD, with the double award fixed as
    /// the reward.
    /// </summary>
    private void OnRequestRecerved(ADSCallBack callBack)
    {
        if (callBack == ADSCallBack.Loaded)
        {
            Debug.Log("on ad Loaded");
            MyGoogleMobileAds.instance.ShowInterstitialAD();
        }
        else if (callBack == ADSCallBack.FailedToLoad)
        {
            Debug.Log("on ad FailedToLoad");
            SetInteractibleButtons(true);
            GeneralManager.HideProcessingScreen();
        }
        else if (callBack == ADSCallBack.Opened)
        {
            return;
        }
        else if (callBack == ADSCallBack.Closed 
            || callBack == ADSCallBack.LeaveApp)
        {
            Debug.Log("on ad Closed Opened LeaveApp");
            SetInteractibleButtons(true);
            GeneralManager.HideProcessingScreen();
        }
        else if (callBack == ADSCallBack.Finished)
        {
            GiveDoubleAward();
            SetInteractibleButtons(true);
            GeneralManager.HideProcessingScreen();
        }
    }

    private IEnumerator ProgramAddStars()
    {
        // Stars appear one at a time, 0.3 s apart in real time, so a paused time scale does not
        // delay them. The stars array must hold at least as many entries as the star count, which
        // is at most 3.
        byte hasStarsByGame = GetStarsCountByGameResult();

        for (byte i = 0; i < hasStarsByGame; i++)
        {
            yield return new WaitForSecondsRealtime(0.3f);

            stars[i].GetComponent<Animator>().SetTrigger("Show");
        }
    }
}
