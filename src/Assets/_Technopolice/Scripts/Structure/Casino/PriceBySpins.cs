/*
 * Price paid from UserSaves spins: EnoughForPurchase compares the balance and TakePaid subtracts
 * the spins.
 */
using System;

[System.Serializable]
public class PriceBySpins : PriceBase
{
    public int spins;

    public override bool EnoughForPurchase
    {
        get => UserSaves.instance.Spins >= spins;
    }

    public override void TakePaid()
    {
       UserSaves.instance.Spins -= spins;
    }
}
