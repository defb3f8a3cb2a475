using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Тюнер из набора кнопок. Нажатие кнопки задаёт значение, кнопки до выбранной включительно показывают активный спрайт
/// </summary>
public class TunerByButtons : MonoBehaviour
{
    [SerializeField]
    private Sprite spriteEnabled;

    [SerializeField]
    private Sprite spriteDisabled;

    [SerializeField]
    private Button[] buttons;

    [SerializeField]
    private int indexSelectedButton;

    /// <summary>
    /// Событие запускается при изменении значения тюнера. Отдаёт значение тюнера. Значение находится в пределах от 0 до 1.
    /// </summary>
    public event Action<float> OnChangeValue;

    private float valueTuner;

    /// <summary>
    /// Получить и устанвокить значение тюнера
    /// </summary>
    public float ValueTuner
    {
        set
        {
            valueTuner = value;
            indexSelectedButton = (int)(value * buttons.Length) - 1;
            UpdateSpritesForButtons();
        }
        get { return valueTuner; }
    }

    private void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            int index = i;
            buttons[index].onClick.AddListener(() => { ChangePosProgressBar(index); });
        }
    }

    private void ChangePosProgressBar(int indexClickedButton)
    {
        indexSelectedButton = indexClickedButton;
        UpdateSpritesForButtons();
        float newValue = (float)(indexClickedButton + 1) / buttons.Length;
        if (OnChangeValue != null) OnChangeValue(newValue);
        valueTuner = newValue;
    }

    private void UpdateSpritesForButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            ((Image)buttons[i].targetGraphic).sprite = i <= indexSelectedButton ? spriteEnabled : spriteDisabled;
        }
    }
}
