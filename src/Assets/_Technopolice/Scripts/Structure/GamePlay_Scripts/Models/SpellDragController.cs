/*
 * Lets the player drag a spell from a shop item onto a SpellSlot. A sprite follows the pointer
 * during the drag, and on release the first hovered SpellSlot receives the item's type index.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpellDragController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public SpriteRenderer dragItem;

    public ShopWeaponItem item;

    bool isPossibleDragToSlot
    {
        // Dragging is allowed when the item has stock or is unlocked.
        get => item.countItems > 0 || !item.isLocked;
    }


    void Awake()
    {
        dragItem.gameObject.SetActive(false);
    }

    void Start()
    {
        dragItem.sprite = item.imageIcon.sprite;
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (!isPossibleDragToSlot) return;
        dragItem.gameObject.SetActive(true);
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (!isPossibleDragToSlot) return;
        dragItem.transform.position = CameraController.instance.ScreenToWorldPoint(eventData.position);
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (!isPossibleDragToSlot) return;

        dragItem.gameObject.SetActive(false);

        // hovered lists the objects under the pointer; only the first one with a SpellSlot gets
        // the drop.
        for (int i = 0; i < eventData.hovered.Count; i++)
        {
            SpellSlot spellSlot = eventData.hovered[i].GetComponent<SpellSlot>();
            if (spellSlot != null)
            {
                spellSlot.OnDropSpellIntoSlot(item.indexTypeItem);
                break;
            }
        }
    }
}
