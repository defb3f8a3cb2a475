/*
 * Sells spin packs through IAP buttons, plus one ad button that grants buttonShowADS.count spins
 * and then has a cooldown. Purchases follow the same path as the resurrection window: stamp the
 * time, add spins, push saves to the cloud, close. The ad button locks every button, checks the
 * connection, and requests an interstitial whose events come back to OnCallBackADS.
 * UpdateInteractibleButtonShowAD compares the minutes since the last ad with countMinutesReloadAd.
 * While the wait is not over, a coroutine redraws textTimer every second and runs the check again
 * once the time has passed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;
using System.Collections;

public class UIWindowBuySpins : UIWindow
{
    public ButtonADSForCountebleItems buttonShowADS;
    public ButtonBuyCountebleItems[] spinsPacks;
    public Button buttonClose;
    public GameObject warningMessageObj;
    public Button buttonCkeckInternet;
    public Text textTimer;

    [SerializeField]
    private int countMinutesReloadAd = 15;

    /// <summary>
    /// Copied from saves once in Start. SetTimePointLastWatchAD writes only to saves, so the timer
    /// keeps measuring from the value this window opened with.
    /// </summary>
    private long timePointLastWatchAD;

    protected override void Start()
    {
        base.Start();

        timePointLastWatchAD = UserSaves.instance.TimePointGetOneSpin;

        for (int i = 0; i < spinsPacks.Length; i++)
        {
            // A per-iteration local, so each listener adds its own pack's count instead of reading
            // the shared loop index.
            ButtonBuyCountebleItems item = spinsPacks[i];
            spinsPacks[i].buttonBuy.onPurchaseComplete.AddListener(delegate (Product product)
            {
                UserSaves.instance.TimePointAnyPurchase = System.DateTime.Now.ToFileTime();
                UserSaves.instance.Spins += item.count;
                GPS_CloudSaver.PushGameDataToCloud();
                CallBackHideDestoyWindow();
            });
        }

        buttonClose.onClick.AddListener(delegate ()
        {
            CallBackHideDestoyWindow();
        });

        buttonShowADS.buttonBuy.onClick.AddListener(delegate () {
            GeneralManager.ShowProcessingScreen();
            // Locks the purchase, ad and close buttons so nothing else can start while the ad flow
            // runs.
            SetInteractibleAll(false);
            InternetTools.CheckInternet(delegate (bool success)
            {
                if (success)
                {
                    MyGoogleMobileAds.instance.RequestInterstitiaAD(OnCallBackADS);
                }
                else
                {
                    GeneralManager.HideProcessingScreen();
                    // Re-enabling goes through SetInteractibleAll, which re-applies the cooldown
                    // to the ad button.
                    SetInteractibleAll(true);
                }
            });
        });

        // The cooldown is checked before the IAP branch. DisableUI also hides the ad button's
        // container, so the ad offer only appears once IAP is ready.
        UpdateInteractibleButtonShowAD();
        warningMessageObj.SetActive(false);

        if (IAP_Manager.initializationComplete == true)
        {
            EnableUI();
        }
        else
        {
            DisableUI();
            TryEnableUI();
            buttonCkeckInternet.onClick.AddListener(delegate () {
                buttonCkeckInternet.interactable = false;
                TryEnableUI();
            });
        }
    }

    private void TryEnableUI()
    {
        Debug.Log("TryEnableTab");
        GeneralManager.ShowProcessingScreen();
        InternetTools.CheckInternet(delegate (bool success)
        {
            if (success == true)
            {
                if (IAP_Manager.initializationComplete == true)
                {
                    warningMessageObj.SetActive(false);
                    GeneralManager.HideProcessingScreen();
                    EnableUI();
                    Debug.Log("all ready");
                }
                else
                {
                    Debug.Log("try init IAP");
                    IAP_Manager.TryInitializePurchasing(delegate (bool sucessInitIAP)
                    {
                        if (sucessInitIAP == true)
                        {
                            warningMessageObj.SetActive(false);
                            GeneralManager.HideProcessingScreen();
                            EnableUI();
                            Debug.Log("success init iap");
                        }
                        else
                        {
                            buttonCkeckInternet.interactable = true;
                            warningMessageObj.SetActive(true);
                            GeneralManager.HideProcessingScreen();
                            Debug.Log("fail init iap");
                        }
                    });

                    warningMessageObj.SetActive(true);
                }
            }
            else
            {
                buttonCkeckInternet.interactable = true;
                warningMessageObj.SetActive(true);
                GeneralManager.HideProcessingScreen();
                Debug.Log("failed inet");
            }
        });
    }

    private void EnableUI()
    {
        for (int i = 0; i < spinsPacks.Length; i++)
        {
            spinsPacks[i].buttonBuy.transform.parent.gameObject.SetActive(true);
        }

        buttonShowADS.buttonBuy.transform.parent.gameObject.SetActive(true);

        UpdateTextOnButton();
    }

    private void DisableUI()
    {
        for (int i = 0; i < spinsPacks.Length; i++)
        {
            spinsPacks[i].buttonBuy.transform.parent.gameObject.SetActive(false);
        }

        buttonShowADS.buttonBuy.transform.parent.gameObject.SetActive(false);
    }

    private void UpdateTextOnButton()
    {
        for (int i = 0; i < spinsPacks.Length; i++)
        {
            spinsPacks[i].buttonBuy.UpdateText();
        }
    }

    private void SetTimePointLastWatchAD()
    {
        UserSaves.instance.TimePointGetOneSpin = System.DateTime.Now.ToFileTime();
        Debug.Log("set time");
    }

    private void UpdateInteractibleButtonShowAD()
    {
        // A saved value of -1 or 0 means no ad has been recorded. The button is enabled at once
        // and textTimer's visibility is not changed.
        if (UserSaves.instance.TimePointGetOneSpin == -1
            || UserSaves.instance.TimePointGetOneSpin == 0)
        {
            buttonShowADS.buttonBuy.interactable = true;
            return;
        }

        TimeSpan timeSpan = GetTimeSpanFromLastAD();
        float timePassedSinceLastVideoOffer = (float)timeSpan.TotalMinutes;

        Debug.Log($"time passed from last ad = {timePassedSinceLastVideoOffer} minutes");

        // With the default 15 minutes and an ad watched 9.5 minutes ago, 9.5 < 15: the button is
        // disabled and the timer shown.
        bool hasPassedSufficienTimeFromLastADS = timePassedSinceLastVideoOffer >= countMinutesReloadAd;

        buttonShowADS.buttonBuy.interactable = hasPassedSufficienTimeFromLastADS;
        textTimer.gameObject.SetActive(!hasPassedSufficienTimeFromLastADS);

        if (hasPassedSufficienTimeFromLastADS)
        {
            // StopAllCoroutines stops every coroutine on this component, which includes any
            // running timer.
            StopAllCoroutines();
            return;
        }

        // Stops any earlier timer before starting a new one, so repeated calls, for example from
        // SetInteractibleAll(true), never leave two timers running.
        StopAllCoroutines();

        StartCoroutine(ProgrammUpdateTimer());
    }

    private IEnumerator ProgrammUpdateTimer()
    {
        while (true)
        {
            TimeSpan timeSpanReload = new TimeSpan(0, countMinutesReloadAd, 0);
            TimeSpan timeSpanPassed = GetTimeSpanFromLastAD();
            // Example: a 15:00 reload with 9:30.4 passed leaves 5:29.6, which shows as "5:29"; the
            // :00 format pads the seconds to two digits.
            TimeSpan remainingTime = timeSpanReload.Subtract(timeSpanPassed);

            textTimer.text = $"{remainingTime.Minutes}:{remainingTime.Seconds:00}";

            yield return new WaitForSeconds(1);

            // Uses the elapsed time measured before the wait, so the final check happens one tick
            // after the display reaches zero. The call re-enables the button and hides the timer.
            if (timeSpanPassed.TotalMinutes >= countMinutesReloadAd)
            {
                UpdateInteractibleButtonShowAD();
                break;
            }
        }
    }

    private TimeSpan GetTimeSpanFromLastAD()
    {
        // FromFileTime turns the stored value back into local time, so subtracting it from
        // DateTime.Now compares two local times.
        DateTime lastTimeWasWatchAD = DateTime.FromFileTime(timePointLastWatchAD);
        DateTime timeNow = DateTime.Now;
        TimeSpan timeSpan = timeNow.Subtract(lastTimeWasWatchAD);

        return timeSpan;
    }

    private void SetInteractibleAll(bool active)
    {
        buttonShowADS.buttonBuy.interactable = active;

        for (int i = 0; i < spinsPacks.Length; i++)
        {
            // Gets the Button component on the same object as buttonBuy to lock or unlock it.
            spinsPacks[i].buttonBuy.GetComponent<Button>().interactable = active;
        }

        buttonClose.interactable = active;

        // On unlock, the ad button is re-checked against the cooldown instead of being left
        // enabled.
        if (active)
        {
            UpdateInteractibleButtonShowAD();
        }
    }

    /// <summary>
    /// Loaded shows the ad and FailedToLoad restores the buttons. Opened does nothing. Closed or
    /// LeaveApp records the time and closes without a reward, while Finished also adds the spins.
    /// </summary>
    private void OnCallBackADS(ADSCallBack eventType)
    {
        if (eventType == ADSCallBack.Loaded)
        {
            MyGoogleMobileAds.instance.ShowInterstitialAD();
        }
        else if (eventType == ADSCallBack.FailedToLoad)
        {          
            SetInteractibleAll(true);
            GeneralManager.HideProcessingScreen();
        }
        else if (eventType == ADSCallBack.Opened) 
        {
            return;
        }
        else if (eventType == ADSCallBack.Closed
            || eventType == ADSCallBack.LeaveApp)
        {
            GeneralManager.HideProcessingScreen();
            SetInteractibleAll(true);
            SetTimePointLastWatchAD();
            CallBackHideDestoyWindow();
        }
        else if(eventType == ADSCallBack.Finished)
        {
            GeneralManager.HideProcessingScreen();
            SetInteractibleAll(true);
            // Spins are granted only on Finished. Both Finished and Closed/LeaveApp restart the
            // cooldown through SetTimePointLastWatchAD.
            UserSaves.instance.Spins += buttonShowADS.count;
            SetTimePointLastWatchAD();
            CallBackHideDestoyWindow();
        }
    }
}
