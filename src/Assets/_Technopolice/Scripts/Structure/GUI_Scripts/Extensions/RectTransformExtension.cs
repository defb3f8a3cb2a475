using UnityEngine;

/// <summary>
/// Расширения rect transform
/// </summary>
public static class RectTransformExtension
{
    /// <summary>
    /// Сиовый массив углов, в который заносятся угла после вызова GetWorldCorners()
    /// </summary>
    static Vector3[] s_RectWorldCorners = new Vector3[4];

    /// <summary>
    /// Возвращает глобальный прямоугольник для элемента ui
    /// </summary>
    public static Rect GetWorldRect(this RectTransform rectTransform)
    {
        // Corners come bottom-left, top-left, top-right, bottom-right, so 0 and 2 are the min and
        // max.
        rectTransform.GetWorldCorners(s_RectWorldCorners);
        return new Rect()
        {
            min = s_RectWorldCorners[0],
            max = s_RectWorldCorners[2]
        };
    }
}
