using UnityEngine;
using UnityEngine.Purchasing;
using System;

[System.Serializable]
public struct ShopMoneyData
{
    //название пакета
    public string name;
    //заголовок который будет отображен в UI пакета
    public string titleText;
    //реальная маркет цена который будет отображен в UI пакета
    public string textRealPrice;
    //icon который будет отображен в UI пакета
    public Sprite spriteIcon;
    [Tooltip("Сколько денег содержится в пакете")]
    public int amountMoney;
    //ID продукта
    public IAP_Product_ID product_ID;
    //если значение true предложение показано не будет
    public bool ignoreDiscountSystem;
    [Tooltip("время перезарядки акционного предложения в случае отказа пользователя в минутах")]
    public int minDurationReloadDiscount;
    [Tooltip("время перезарядки акционного предложения в случае принятия предложения пользователем в минутах")]
    public int maxDurationReloadDiscount;
    [Tooltip("Сколько денег датут в акционном предложении")]
    public int discountedAmountMoney;
    [Tooltip("Сколько воскрешений датут в акционном предложении")]
    public int discountedAmountResurrections;
    [Tooltip("Сколько спинов датут в акционном предложении")]
    public int discountedAmountSpins;
    //Айди продукта который приобретается в случае покупки по акционному предложению
    public IAP_Product_ID discoundedProductID;
    private string keyMoneyPackDiscountState { get { return discoundedProductID.ToString() + " accepted"; } }
    /// <value>The product localized price string.</value>
    public string productLocalizedPriceString
    {
        get
        {
            CodelessIAPStoreListener listener = CodelessIAPStoreListener.Instance;
            if (listener != null)
            {
                Product product = listener.GetProduct(product_ID.ToString());
                if (product != null)
                {
                    return product.metadata.localizedPriceString;
                }
            }
            return "[PRICE_NOT_LOADED]";
        }
    }
    /// <summary>
    /// Действительна ли возможность для акционной покупки
    /// </summary>
    public bool isDiscountReady
    {
        get
        {
            if (ignoreDiscountSystem)
                return false;
            //если пользователь нажал на кнопку "YES" время перезарядки = максимальное, если "NOT" (Hе интересует) = минимальное
            int durationReload = UserSaves.instance.GetAbstractStringState(keyMoneyPackDiscountState) ? maxDurationReloadDiscount : minDurationReloadDiscount;
            //узнать сохраненное время
            long savedTimePoint = GetTimePoint();
            //время еще ни разу не сохранялось
            if (savedTimePoint == 0)
                return true;
            DateTime timePoint = DateTime.FromFileTime(savedTimePoint);
            //получить текущее время
            DateTime current = DateTime.Now;
            float deltaMinutes = (float)current.Subtract(timePoint).TotalMinutes;
            return deltaMinutes > durationReload;
        }
    }
    /// <summary>
    /// Сохранение ответа пользователя (принял предложение о покупке по акционной цене за просмотр видео или не принял)
    /// </summary>
    public void SetResultOfPlayerActions(bool accepted)
    {
        UserSaves.instance.SetAbstractStringState(accepted, keyMoneyPackDiscountState);
        SetCurrentTimePoint();
    }

    /// <summary>
    /// Сохранение текущего времени по нажатию на кнопку "NOT"  и "YES"
    /// </summary>
    private void SetCurrentTimePoint()
    {
        SetTimePoint(DateTime.Now.ToFileTime());
    }
    /// <summary>
    /// Запись значения переменной с временем перезарядки
    /// </summary>
    /// <param name="timePoint">Time point.</param>
    private void SetTimePoint(long timePoint)
    {

      

            if (discoundedProductID == IAP_Product_ID.money_pack_0_discounted)
            {
                UserSaves.instance.TimePointPurchaseSTOCK_0 = timePoint;
            }
            else if (discoundedProductID == IAP_Product_ID.money_pack_1_discounted)
            {
                UserSaves.instance.TimePointPurchaseSTOCK_1 = timePoint;
            }
            else if (discoundedProductID == IAP_Product_ID.money_pack_2_discounted)
            {
                UserSaves.instance.TimePointPurchaseSTOCK_2 = timePoint;
            }
            else if (discoundedProductID == IAP_Product_ID.money_pack_3_discounted)
            {
                UserSaves.instance.TimePointPurchaseSTOCK_3 = timePoint;
            }
            else if (discoundedProductID == IAP_Product_ID.money_pack_5_discounted)
            {
                UserSaves.instance.TimePointPurchaseSTOCK_5 = timePoint;
            }
        
    }

    /// <summary>
    /// Возвращает  время
    /// </summary>
    /// <returns>The time point.</returns>
    private long GetTimePoint()
    {
       

            if (discoundedProductID == IAP_Product_ID.money_pack_0_discounted)
            {
                return UserSaves.instance.TimePointPurchaseSTOCK_0;
            }
            else if (discoundedProductID == IAP_Product_ID.money_pack_1_discounted)
            {
                return UserSaves.instance.TimePointPurchaseSTOCK_1;
            }
            else if (discoundedProductID == IAP_Product_ID.money_pack_2_discounted)
            {
                return UserSaves.instance.TimePointPurchaseSTOCK_2;
            }
            else if (discoundedProductID == IAP_Product_ID.money_pack_3_discounted)
            {
                return UserSaves.instance.TimePointPurchaseSTOCK_3;
            }
            else if (discoundedProductID == IAP_Product_ID.money_pack_5_discounted)
            {
                return UserSaves.instance.TimePointPurchaseSTOCK_5;
            }
        

        return 0;
    }
}
