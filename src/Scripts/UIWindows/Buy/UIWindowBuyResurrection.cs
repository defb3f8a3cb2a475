/*
 * Sells resurrection packs through IAP buttons. At Start, each pack's purchase-complete event is
 * wired to do four things: stamp the purchase time, add that pack's count to the saved
 * resurrections, push saves to the cloud and close the window. The pack buttons stay hidden until
 * IAP initialization is confirmed. If it is not confirmed yet, TryEnableUI checks the connection,
 * tries to initialize, and on failure shows the warning and re-enables the retry button so the
 * player can run it again.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIWindowBuyResurrection : UIWindow
{
    public ButtonBuyCountebleItems[] selledItems;
    public Button buttonClose;
    public GameObject warningMessageObj;
    public Button buttonCkeckInternet;

    protected override void Start()
    {
        base.Start();

        for (int i = 0; i < selledItems.Length; i++)
        {
            // Copied into a local on each pass because the for-loop variable i is shared by every
            // iteration. A listener capturing i would read selledItems.Length when it fires.
            ButtonBuyCountebleItems item = selledItems[i];
            selledItems[i].buttonBuy.onPurchaseComplete.AddListener(delegate (Product product)
            {
                // ToFileTime turns the local time into a long file-time count, which is how it is
                // kept in saves.
                UserSaves.instance.TimePointAnyPurchase = System.DateTime.Now.ToFileTime();
                UserSaves.instance.CountResurrection += item.count;
                GPS_CloudSaver.PushGameDataToCloud();
                // The window closes after any successful purchase, so buying again means reopening
                // it.
                CallBackHideDestoyWindow();
            });
        }

        buttonClose.onClick.AddListener(delegate ()
        {
            CallBackHideDestoyWindow();
        });

        // Starts hidden; only the failure paths of TryEnableUI show it.
        warningMessageObj.SetActive(false);

        if (IAP_Manager.initializationComplete == true)
        {
            EnableUI();
        }
        else
        {
            DisableUI();
            // The first attempt runs at once. The retry listener is only added in this branch, so
            // when IAP is already ready the check button gets no handler.
            TryEnableUI();
            buttonCkeckInternet.onClick.AddListener(delegate () { 
                // Disabled while an attempt is in flight so retries can't overlap. Only the
                // failure paths turn it back on.
                buttonCkeckInternet.interactable = false;
                TryEnableUI(); 
            });
        }       
    }

    private void TryEnableUI()
    {
        Debug.Log("TryEnableTab");
        GeneralManager.ShowProcessingScreen();
        // Three outcomes: no internet shows the warning; internet with IAP ready enables the
        // packs; internet without IAP asks IAP_Manager to initialize and decides in its callback.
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
        for (int i = 0; i < selledItems.Length; i++)
        {
            // The parent object is toggled so the pack's whole container shows or hides, not just
            // the button.
            selledItems[i].buttonBuy.transform.parent.gameObject.SetActive(true);
        }

        // Labels are refreshed only here, once the packs become visible.
        UpdateTextOnButton();
    }

    private void UpdateTextOnButton()
    {
        for (int i = 0; i < selledItems.Length; i++)
        {
            selledItems[i].buttonBuy.UpdateText();
        }
    }

    private void DisableUI()
    {
        for (int i = 0; i < selledItems.Length; i++)
        {
            selledItems[i].buttonBuy.transform.parent.gameObject.SetActive(false);
        }
    }
}
