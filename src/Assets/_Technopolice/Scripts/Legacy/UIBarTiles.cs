using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Отображает полоску активных и неактивных плиток. Необходимо работать со списком tiles. Также можно присвоить FillAmount
/// значение в пределах от 0 до 1
/// </summary>
public class UIBarTiles : MonoBehaviour
{
    /// <summary>
    /// Спрайт неактивного состояния
    /// </summary>
    public Sprite spriteDisabled;

    /// <summary>
    /// Спрайт активного состояния
    /// </summary>
    public Sprite spriteEnabled;

    /// <summary>
    ///  Все плитки одного типа
    /// </summary>
    public Image[] tiles;

    private float fillAmount;

    /// <summary>
    /// Количество активных плиток. Значение от 0 до 1.
    /// </summary>
    public float FillAmount
    {
        get
        {
            return fillAmount;
        }
        set
        {
            SetCountEnabledTiles((int)(value * tiles.Length));
            fillAmount = value;
        }
    }

    void Awake()
    {
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].sprite = spriteDisabled;
        }
    }

    /// <summary>
    /// Активирует заданное количество плиток.
    /// </summary>
    /// <param name="count">Количество активных плиток</param>
    public void SetCountEnabledTiles(int count)
    {
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].sprite = i < count ? spriteEnabled : spriteDisabled;
        }
    }

    [ContextMenu("test1")]
    void test1()
    {
        SetCountEnabledTiles(testint);
    }

    [ContextMenu("test2")]
    void test2()
    {
        FillAmount = testfloat;
    }

    public int testint;
    public float testfloat;
}
