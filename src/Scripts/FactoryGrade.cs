/*
 * Per-grade factory data: the upgrade price and that grade's sprite object.
 */
using UnityEngine;

[System.Serializable]
public struct FactoryGrade
{
    public PriceInCoins price;
    public GameObject gradeSpriteObj;
}
