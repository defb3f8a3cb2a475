/*
 * Shows one level button in three states: Unlock and Select both make the button interactable and
 * show the stars, differing only in the background sprite, while Lock disables interaction and
 * hides the stars behind a lock image. SetStarsCount then picks a filled or an empty sprite for
 * each star.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour
{
    [SerializeField] private Sprite spriteEnableStar;
    [SerializeField] private Sprite spriteDisabledStar;
    [SerializeField]private Sprite spriteUnlockedLevel;
    [SerializeField] private Sprite spriteLockedLevel;
    [SerializeField] private Sprite spriteSelectedLevel;
    [SerializeField] private Image imageLock;
    public Image[] stars;
    public Image targetGrapics;
    public Button targetButton;
    public Text textNumberLevel;
    

    public void Unlock()
    {
        imageLock.enabled = false;
        textNumberLevel.enabled = true;
        targetGrapics.sprite = spriteUnlockedLevel;
        targetButton.interactable = true;

        for(int i = 0;i < stars.Length; i++)
        {
            stars[i].enabled = true;
        }

    }

    public void Lock()
    {
        imageLock.enabled = true;
        textNumberLevel.enabled = true;
        targetGrapics.sprite = spriteLockedLevel;
        targetButton.interactable = false;

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = false;
        }
    }

    public void Select()
    {
        imageLock.enabled = false;
        textNumberLevel.enabled = true;
        targetGrapics.sprite = spriteSelectedLevel;
        targetButton.interactable = true;

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = true;
        }
    }

    /// <summary>
    /// Always touches exactly three stars, so the stars array needs at least three entries; e.g.
    /// countOpenedStars 2 gives filled, filled, empty, and any count of 3 or more fills all three.
    /// </summary>
    public void SetStarsCount(int countOpenedStars)
    {
        for(int i = 0;i<3;i++)
        {
            stars[i].sprite = (i < countOpenedStars) ? spriteEnableStar : spriteDisabledStar;
        }
    }
}
