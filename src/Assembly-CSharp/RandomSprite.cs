/*
 * On Awake, gives the SpriteRenderer one sprite picked at random from srites, leaving it unchanged
 * when the array is empty.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[DefaultExecutionOrder(-50)]
public class RandomSprite : MonoBehaviour
{
    public Sprite[] srites;
	void Awake ()
    {
        if (srites.Length > 0)
        {
            GetComponent<SpriteRenderer>().sprite = srites[Random.Range(0, srites.Length)];
        }
	}

}
