/*
 * Shows only the background whose index equals the value set; an out-of-range index hides them
 * all.
 */
using UnityEngine;

public class BG_Of_Season : MonoBehaviour
{
    public GameObject[] backgrounds;

    public int SelectedSeasonIndex
    {
        set
        {
            for (int i = 0; i < backgrounds.Length; i++)
            {
                backgrounds[i].SetActive(i == value);
            }
        }
    }
}
