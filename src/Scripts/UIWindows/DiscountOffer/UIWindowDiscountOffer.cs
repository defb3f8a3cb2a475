/*
 * Shows a discounted bundle of coins, resurrections and spins for one IAP product. Fill must be
 * called before use: it sets data, the product id and the labels, and wires the purchase. On
 * purchase the bundle is added to saves, data is told true, saves go to the cloud and the window
 * closes. Both close paths tell data false.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;
public class UIWindowDiscountOffer : UIWindow
{
    public Button buttonClose;
    public Text textCountCoins;
    public Text textCountHearts;
    public Text textCountSpins;
    public IAPButton butttonPurshase;

    private const string idTranslatable_1PC = "1pc";
    /// <summary>
    /// Null until Fill runs. Both close paths call into it.
    /// </summary>
    private ShopMoneyData data;

    protected override void Start()
    {
        base.Start();

        buttonClose.onClick.AddListener(OnClickClose);
    }

    public void Fill(ShopMoneyData _data)
    {
        data = _data;

        butttonPurshase.productId = data.discoundedProductID.ToString();
        butttonPurshase.gameObject.SetActive(true);

        textCountCoins.text = data.discountedAmountMoney.ToString();
        string text1pc = LocalizationFacade.GetTextById(idTranslatable_1PC);
        // Example: 5 resurrections show as "5" followed directly by the localized "1pc" text, with
        // no space.
        textCountHearts.text = string.Format("{0}{1}", data.discountedAmountResurrections, text1pc);
        textCountSpins.text = string.Format("{0}{1}", data.discountedAmountSpins, text1pc);

        // Clearing first means a second Fill call replaces the grant instead of stacking two.
        butttonPurshase.onPurchaseComplete.RemoveAllListeners();
        butttonPurshase.onPurchaseComplete.AddListener(delegate (Product product)
        {
            UserSaves.instance.TimePointAnyPurchase = System.DateTime.Now.ToFileTime();
            UserSaves.instance.Money += data.discountedAmountMoney;
            UserSaves.instance.CountResurrection += data.discountedAmountResurrections;
            UserSaves.instance.Spins += data.discountedAmountSpins;
            data.SetResultOfPlayerActions(true);
            GPS_CloudSaver.PushGameDataToCloud();
            CallBackHideDestoyWindow();
        });
    }

    private void OnClickClose()
    {
        data.SetResultOfPlayerActions(false);
        CallBackHideDestoyWindow();
    }

    /// <summary>
    /// The inherited alternative close also reports a decline before the base close runs.
    /// </summary>
    protected override void OnClickAlternativeButtonClose()
    {
        data.SetResultOfPlayerActions(false);
        base.OnClickAlternativeButtonClose();
    }
}
