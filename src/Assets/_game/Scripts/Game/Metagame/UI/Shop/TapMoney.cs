/*
 * Fills the money shop tab with one item per entry in moneyPacks and wires each item either to a
 * discount offer window or to an in-app purchase button. A completed purchase credits
 * data.amountMoney to UserSaves and pushes game data to the cloud. Enabling the tab defers the
 * base ShopTap enable until IAP_Manager reports initialization complete. Until then TryEnableTab
 * checks the internet, tries IAP initialization, and on failure shows warningMessageObj with a
 * retry button. OnDisable clears the warning and the retry listeners that OnEnable adds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;

[Serializable]
public class TapMoney : ShopTap {

    public ShopMoneyData[] moneyPacks;
    public GameObject warningMessageObj;
    public Button buttonCkeckInternet;

    /// <summary>
    /// Builds one item per money pack under rootContent and returns them to ShopTap; an empty
    /// moneyPacks gives an empty list.
    /// </summary>
    protected override List<GameObject> InstantiateContentTap()
    {
        List<GameObject> content = new List<GameObject>();
        for(int i=0;i<moneyPacks.Length;i++)
        {
            GameObject instance = GameObject.Instantiate(prefabItem, this.rootContent);
            // Forces unit local scale whatever scale the prefab carries.
            instance.transform.localScale = new Vector3(1f, 1f, 1f);
            ShopMoneyItem item = instance.GetComponent<ShopMoneyItem>();
            ShopMoneyData data = moneyPacks[i];
            UpdateItemState(item, data);
            content.Add(instance);
        }
        return content;
    }

    /// <summary>
    /// Configures an item from its pack and can be called again on the same item; each branch
    /// clears its listeners before adding new ones, so repeated calls replace handlers instead of
    /// stacking them.
    /// </summary>
    protected virtual void UpdateItemState(ShopMoneyItem item,ShopMoneyData data)
    {
        item.imageIcon.sprite = data.spriteIcon;
        item.textTitle.text = data.titleText;
        item.textAmountMoney.text = data.amountMoney.ToString();
        item.textRealPrice.text = data.productLocalizedPriceString;
        if(data.isDiscountReady)
        {
            // Discount packs use the plain buy button, so the IAP button is removed from the item.
            item.RemoveIAPButton();
            item.buttonBuy.onClick.RemoveAllListeners();
            item.buttonBuy.onClick.AddListener(() =>
            {
                Debug.Log("here open window discount");
                // When the discount window calls back, the item is reconfigured through
                // ExecuteAfterDeley with 1. If data.isDiscountReady has turned false by then, it
                // falls through to the IAP branch.
                UIWindowDiscountOffer window = UIFactory.MakeWindow<UIWindowDiscountOffer>(ID_Window.UIWindowDiscountOffer, () => 
                {
                    ExecuteAfterDeley(1, () =>
                    {
                        UpdateItemState(item, data);
                    });
                });
                window.Fill(data);
            });
        }
        else
        {
            item.AddIAPButton();
            // Without clearing, a second call would add a second completion handler, and one
            // purchase would credit the money twice.
            item.iapButton.onPurchaseComplete.RemoveAllListeners();
            item.iapButton.onPurchaseFailed.RemoveAllListeners();
            item.iapButton.productId = data.product_ID.ToString();
            item.iapButton.UpdateText();
            item.iapButton.onPurchaseComplete.AddListener((Product product) =>
            {
                // Stored as a Windows file time, which counts 100-nanosecond ticks since 1601 UTC.
                UserSaves.instance.TimePointAnyPurchase = System.DateTime.Now.ToFileTime();
                UserSaves.instance.Money += data.amountMoney;
                GPS_CloudSaver.PushGameDataToCloud();
            });
            item.iapButton.onPurchaseFailed.AddListener((Product product, PurchaseFailureReason failureReason) =>
            {
                Debug.Log("failure product, reason = " + failureReason.ToString());
            });
        }
    }

    protected override void OnEnable()
    {
        warningMessageObj.SetActive(false);
        // base.OnEnable runs here only when IAP is ready; otherwise TryEnableTab calls it later
        // from one of its success branches.
        if(IAP_Manager.initializationComplete)
        {
            base.OnEnable();
        }
        else
        {
            TryEnableTab();
            // The retry button disables itself while a check is running; every failure path in
            // TryEnableTab makes it interactable again.
            buttonCkeckInternet.onClick.AddListener(() => {
                buttonCkeckInternet.interactable = false;
                TryEnableTab();
            });
        }

    }

    private void TryEnableTab()
    {
        Debug.Log("TryEnableTab");
        GeneralManager.ShowProcessingScreen();
        InternetTools.CheckInternet((success) =>
        {
            if (success)
            {
                if (IAP_Manager.initializationComplete)
                {
                    warningMessageObj.SetActive(false);
                    GeneralManager.HideProcessingScreen();
                    base.OnEnable();
                    Debug.Log("all ready");
                }
                else
                {
                    Debug.Log("try init IAP");
                    IAP_Manager.TryInitializePurchasing((sucessInitIAP) =>
                    {
                        if(sucessInitIAP)
                        {
                            warningMessageObj.SetActive(false);
                            GeneralManager.HideProcessingScreen();
                            base.OnEnable();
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
                    // Shown as soon as initialization is requested; the success branch above hides
                    // it again.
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

    protected override void OnDisable()
    {
        base.OnDisable();

        warningMessageObj.SetActive(false);
        // OnEnable adds a retry listener on every enable, so removing them here keeps them from
        // piling up.
        buttonCkeckInternet.onClick.RemoveAllListeners();
    }
}
