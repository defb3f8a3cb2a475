// Stand-in for UnityEngine.EventSystems: pointer event data and the click and drag handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Built with no arguments here; Unity's PointerEventData constructor needs an EventSystem.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position;
        public List<GameObject> hovered = new List<GameObject>();
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
