/*
 * Pairs an IAPButton with a count value, serializable for the Inspector.
 */
using UnityEngine.Purchasing;

[System.Serializable]
public struct ButtonBuyCountebleItems
{
    public IAPButton buttonBuy;
    public int count;
}
