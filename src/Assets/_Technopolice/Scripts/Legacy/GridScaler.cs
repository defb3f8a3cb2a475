/*
 * Keeps a GridLayoutGroup's cell size, padding and spacing proportional to its RectTransform.
 * SetCurrentSizeAsOriginal, run from the context menu, stores each pixel value as a fraction of
 * the rect's width or height. UpdateSizeCellFromOrigin multiplies those fractions back by the
 * current rect size, and Start does this once after the first frame ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Компонент, который позволяет масштабировать сетку
/// </summary>
[RequireComponent(typeof(GridLayoutGroup))]
public class GridScaler : MonoBehaviour
{
    /// <summary>
    /// Хранит соотношение сторон ячеек сетки
    /// </summary>
    [Tooltip("Хранит соотношение сторон ячеек сетки")]
    public Vector2 cellSize;

    /// <summary>
    /// Хранит соотношение сторон отступов сетки
    /// </summary>
    public Rect rectPadding;

    /// <summary>
    /// Хранит соотношение сторон заполнения ячеек сетки
    /// </summary>
    public Vector2 space;

    [ContextMenu("SetCurrentSizeAsOriginal")]
    void SetCurrentSizeAsOriginal()
    {
        GridLayoutGroup grid = GetComponent<GridLayoutGroup>();
        RectTransform rectParent = grid.GetComponent<RectTransform>();

        // Values are stored as fractions: a 100x50 cell in a 400x200 rect is stored as (0.25,
        // 0.25).
        cellSize = new Vector2(grid.cellSize.x / rectParent.rect.width, grid.cellSize.y / rectParent.rect.height);

        // The rectPadding fields are reused by position: x holds left and y holds right, both over
        // width; width holds top and height holds bottom, both over height.
        rectPadding.x = grid.padding.left / rectParent.rect.width;
        rectPadding.y = grid.padding.right / rectParent.rect.width;
        rectPadding.width = grid.padding.top / rectParent.rect.height;
        rectPadding.height = grid.padding.bottom / rectParent.rect.height;

        space = new Vector2(grid.spacing.x / rectParent.rect.width, grid.spacing.y / rectParent.rect.height);
    }

    [ContextMenu("UpdateSizeCellFromOrigin")]
    void UpdateSizeCellFromOrigin()
    {
        GridLayoutGroup grid = GetComponent<GridLayoutGroup>();
        RectTransform rectParent = grid.GetComponent<RectTransform>();

        grid.cellSize = new Vector2(rectParent.rect.width * cellSize.x, rectParent.rect.height * cellSize.y);

        // Padding is an integer, so the product is truncated: 0.03 of a 250-wide rect gives 7.5,
        // which is set as 7.
        grid.padding.left = (int)(rectPadding.x * rectParent.rect.width);
        grid.padding.right = (int)(rectPadding.y * rectParent.rect.width);
        grid.padding.top = (int)(rectPadding.width * rectParent.rect.height);
        grid.padding.bottom = (int)(rectPadding.height * rectParent.rect.height);

        grid.spacing = new Vector2(space.x * rectParent.rect.width, space.y * rectParent.rect.height);
    }

    IEnumerator Start()
    {
        // Waiting until the end of the first frame means the rect size read here is the one after
        // that frame's layout.
        yield return new WaitForEndOfFrame();
        UpdateSizeCellFromOrigin();
    }

    void Update()
    {
    }
}
