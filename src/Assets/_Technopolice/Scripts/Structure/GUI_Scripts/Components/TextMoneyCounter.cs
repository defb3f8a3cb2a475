/*
 * Displays UserSaves.instance.Money in a text. It refreshes once in Start and again on each
 * OnMoneyChanged event, subscribing in Awake and unsubscribing in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextMoneyCounter : MonoBehaviour
{

    public Text textMoney;

    void Awake()
    {
        UserSaves.instance.OnMoneyChanged += OnMoneyChanged;
    }

    void OnDestroy()
    {
        UserSaves.instance.OnMoneyChanged -= OnMoneyChanged;
    }

    void Start()
    {
        UpdateMoneyCount();
    }

    void OnMoneyChanged()
    {
        UpdateMoneyCount();
    }

    void UpdateMoneyCount()
    {
        this.textMoney.text = UserSaves.instance.Money.ToString();
    }
}
