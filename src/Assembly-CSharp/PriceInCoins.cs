/*
 * A coin price checked against the saved money balance and deducted from it; the deduction saves
 * and notifies listeners.
 */
using System;

[Serializable]
public class PriceInCoins : PriceBase
{
    public int price;

    public override bool EnoughForPurchase
    {
        get => UserSaves.instance.Money >= price;
    }

    public override void TakePaid()
    {
        UserSaves.instance.Money -= price;
    }
}
