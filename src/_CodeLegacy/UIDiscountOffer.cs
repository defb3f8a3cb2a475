/*
 * Shows the coin amount on a purchase button. When the purchase completes, it records the time,
 * adds amountMoney to the saved balance and pushes game data to the cloud; a failed purchase is
 * only logged.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using UnityEngine.UI;

public class UIDiscountOffer : MonoBehaviour
{
    public IAPButton iapButton;
    public Text textMoney;

    public int amountMoney = 100;

    void Start()
    {
        textMoney.text = amountMoney.ToString();
        iapButton.onPurchaseComplete.AddListener((Product product) =>
        {
            UserSaves.instance.TimePointAnyPurchase = DateTime.Now.ToFileTime();
            UserSaves.instance.Money += amountMoney;
            GPS_CloudSaver.PushGameDataToCloud();
        });

        iapButton.onPurchaseFailed.AddListener((Product product, PurchaseFailureReason failureReason) =>
        {
            Debug.Log("failure product, reason = " + failureReason.ToString());
        });

    }

}
