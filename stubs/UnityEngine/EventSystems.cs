// Stand-in for the engine's event system: the pointer data and drag handlers a host calls.
namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position;
    }

    public interface IBeginDragHandler {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler {
        void OnEndDrag(PointerEventData eventData);
    }
}
