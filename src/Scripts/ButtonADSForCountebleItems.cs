/*
 * Pairs a UI Button with a count value, serializable for the Inspector.
 */
using UnityEngine.UI;

[System.Serializable]
public struct ButtonADSForCountebleItems
{
    public Button buttonBuy;
    public int count;
}
