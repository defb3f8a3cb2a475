using UnityEngine;

/// <summary>
/// Выпавшие заклинания: по нажатию добавляются игроку
/// </summary>
public class BonusItem : MonoBehaviour
{
    public ID_Spell id;
    public int containtsItems;
    public SpriteRenderer m_render;

    void OnMouseDown()
    {
        UserSaves.instance.AddCountSpell(id, containtsItems);
        Destroy(gameObject);
    }
}
