/*
 * Displays a box's contents. SetCountBottels shows the first count bottles and hides the rest, so
 * 0 or less shows none, and SetColorForSprites tints every listed sprite.
 */
using UnityEngine;

public class BoxOfAlcohol : MonoBehaviour
{
    public PriceInCoins price;
    public Transform placeButtonBuy;
    public GameObject[] bottels;
    public SpriteRenderer[] sprites;

    public void SetCountBottels(int count)
    {
        for (int i = 0; i < bottels.Length; i++)
        {
            bottels[i].SetActive(i < count);
        }
    }

    public void SetColorForSprites(Color color)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = color;
        }
    }
}
