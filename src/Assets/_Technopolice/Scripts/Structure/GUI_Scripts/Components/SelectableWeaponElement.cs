/*
 * Weapon slot view. Fill sets the icon and price, and a click plays the click sound. Three methods
 * dim the slot to increasing degrees and record the level in lockedState.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableWeaponElement : MonoBehaviour
{

    public Image bg;
    public Image icon;

    public Button button;


    public Text price;
    public Image coinIcon;
    public Image image_lock;
    public Color colorDisabled;

    /// <summary>
    /// 0-под ожиданием, ничего не потрачено
    /// 1-открыто
    /// 2-открыто  после потрачено
    /// </summary>
    [HideInInspector] public int lockedState;

    void Awake()
    {
        button.onClick.AddListener(OnClickButton);
    }

    void OnClickButton()
    {
        MusicBox.PlaySoundClick();
    }



    public void Fill(Sprite spriteIcon, int _price)
    {
        icon.sprite = spriteIcon;
        price.text = _price.ToString();
    }

    /// <summary>
    /// Only dims the colours; the button stays interactable and lockedState becomes 0.
    /// </summary>
    public void WeaponBrightDown()
    {

        bg.color = colorDisabled;
        icon.color = colorDisabled;
        lockedState = 0;
    }

    public void DisableWeapon()
    {

        button.interactable = false;
        bg.color = colorDisabled;
        icon.color = colorDisabled;
        lockedState = 1;
    }

    /// <summary>
    /// Builds on DisableWeapon, then swaps the price display for the lock image. lockedState ends
    /// at 2 because it is assigned after DisableWeapon sets 1.
    /// </summary>
    public void DisableWeaponWithPrice()
    {
        DisableWeapon();
        image_lock.enabled = true;
        coinIcon.enabled = false;
        price.enabled = false;
        lockedState = 2;
    }

}
