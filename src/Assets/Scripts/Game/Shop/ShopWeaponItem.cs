/*
 * One shop card for a weapon or spell. It holds its UI references, shows its count and unlock
 * level, and derives a sort priority from its lock text and count. It also switches its layout
 * container off whenever its rect stops overlapping the rect two levels up in the hierarchy. That
 * check runs in Awake and again in every LateUpdate, so a card moved outside that area has its
 * contents turned off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopWeaponItem : MonoBehaviour
{
    const string idDescriptionForUnlock = "NeedUpgradeShop";
    public Button buttonBuy;
    public Button buttonAdd;
    [HideInInspector]
    public Image imageButtonBuy;
    public Image bgBarDamage;
    public Image barNextDamage;
    public Image barDamage;
    public Text textDamage;
    public Image iconBarDamage;
    public Image bgBarRadius;
    public Image barRadius;
    public Image barNextRadius;
    public Text textRadius;
    public Image iconBarRadius;
    public Image imageIcon;
    public Image imageLock;
    public Image imageBGIcon;
    public Image imageBGItem;
    public Image imageCoinOnButton;
    public Text priceButtonBuy;
    public Text textCountSpells;
    public Text textName;
    public Text textPriceForAdd;
    public Text textOnButtonBuy;
    public Text textDescriptionForUnlock;
    public UIBarTiles barGrade;
    public int levelShopForUnlockThis;
    [HideInInspector]
    public int countItems;
    [HideInInspector]
    public bool isLocked;
    public int indexTypeItem;

    /// <summary>
    /// Sorts cards into buckets by lock text and count, offset from the unlock level. Example with
    /// level 3: text hidden and none owned gives 103; text shown and some owned gives 203; text
    /// shown and none owned gives 303; text hidden and some owned stays 3.
    /// </summary>
    public int priority
    {
        get
        {
            if (!textDescriptionForUnlock.enabled && countItems == 0)
            {
                return levelShopForUnlockThis + 100;
            }
            if (textDescriptionForUnlock.enabled && countItems > 0)
            {
                return levelShopForUnlockThis + 200;
            }
            if (textDescriptionForUnlock.enabled && countItems == 0)
            {
                return levelShopForUnlockThis + 300;
            }
            return levelShopForUnlockThis;
        }
    }

    void Awake()
    {
        // Null when the buy button's target graphic is not an Image.
        imageButtonBuy = buttonBuy.targetGraphic as Image;
        m_RectTransform = GetComponent<RectTransform>();
        // The grandparent's rect is the area this card is tested against for visibility.
        m_ParentRectTransform = transform.parent.parent.GetComponent<RectTransform>();
        UpdateVisibleState();
    }

    [SerializeField]
    private GameObject m_LayoutContainer;

    private RectTransform m_RectTransform;
    private RectTransform m_ParentRectTransform;
    /// <summary>
    /// Starts true, so the first check in Awake switches the container off if the card is already
    /// outside.
    /// </summary>
    private bool m_IsVisible = true;

    private void LateUpdate()
    {
        UpdateVisibleState();
    }

    private void UpdateVisibleState()
    {
        var worldRect = m_RectTransform.GetWorldRect();
        var parentWorldRect = m_ParentRectTransform.GetWorldRect();

        bool overlaps = worldRect.Overlaps(parentWorldRect);

        // Only a change of state calls SetActive, so the call is not repeated every frame.
        if (m_IsVisible != overlaps)
        {
            m_IsVisible = overlaps;

            m_LayoutContainer.SetActive(m_IsVisible);
        }
    }

    public void SetItemColor(Color colorIcon, Color colorBgIcon, Color colorBGItem)
    {
        imageIcon.color = colorIcon;
        imageBGIcon.color = colorBgIcon;
        imageBGItem.color = colorBGItem;
    }
    public void SetItemColor(Color color)
    {
        imageIcon.color = color;
        imageBGIcon.color = color;
        imageBGItem.color = color;
    }
    public void SetCountItems(int count)
    {
        countItems = count;
        // Keeps the field that priority reads in step with the number on screen.
        textCountSpells.text = count.ToString();
    }
    public void SetLevelForUnlock(int number)
    {
        levelShopForUnlockThis = number;
        // The unlock level is formatted into the localized text looked up by
        // idDescriptionForUnlock.
        textDescriptionForUnlock.text = string.Format(LocalizationFacade.GetTextById(idDescriptionForUnlock), number);
    }
    public void SetDamageBarLocPos(Vector3 pos)
    {
        bgBarDamage.transform.localPosition = pos;
    }
    public void SetRadiusBarLocPos(Vector3 pos)
    {
        bgBarRadius.transform.localPosition = pos;
    }
}
