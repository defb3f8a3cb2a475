using UnityEngine;
using UnityEngine.UI;
using System;

public class SlotReeelOfCasino : MonoBehaviour
{
    [SerializeField]
    Text textCountItems;

    [SerializeField]
    public Image imageItem;

    UIWindowCasino.Prize prize;

    /// <summary>
    /// индекс слота в барабане
    /// </summary>
    int indexSlot;

    /// <summary>
    /// Срабатывает при попадании слота под указатель. Отдаёт приз и индекс слота
    /// </summary>
    public event Action<UIWindowCasino.Prize, int> OnPointerEnter;

    /// <summary>
    /// Call before the slot can reach the pointer, otherwise the event reports an unset prize and
    /// index.
    /// </summary>
    public void Fill(UIWindowCasino.Prize _prize, Sprite sprite, int _indexSlot)
    {
        indexSlot = _indexSlot;
        imageItem.sprite = sprite;

        textCountItems.text = _prize.count.ToString();

        prize = _prize;
    }

    /// <summary>
    /// The pointer's 2D collider entering this slot passes the prize and index from the last Fill.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (OnPointerEnter != null) OnPointerEnter(prize, indexSlot);

    }


}
