/*
 * Shop entry for a money pack that switches between an IAP purchase button and a plain buy button,
 * showing one and hiding the other.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopMoneyItem : MonoBehaviour
{
    public IAPButton iapButton;
    public Button buttonBuy;
    public Text textTitle;
    public Text textRealPrice;
    public Text textAmountMoney;
    public Image imageIcon;

    void Start()
    {
        // Refreshes the IAP text only after IAP_Manager reports that initialization is complete.
        if (IAP_Manager.initializationComplete) iapButton.UpdateText();
    }

    public void AddIAPButton()
    {
        iapButton.gameObject.SetActive(true);
        buttonBuy.gameObject.SetActive(false);
    }

    public void RemoveIAPButton()
    {
        iapButton.gameObject.SetActive(false);
        buttonBuy.gameObject.SetActive(true);
    }
}
