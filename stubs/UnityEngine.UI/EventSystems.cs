// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour, the pointer event data and the pointer and
// drag handler interfaces. There is no event system here: a test or the host calls the handlers itself.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return this.isActiveAndEnabled;
        }
    }

    public class PointerEventData
    {
        private Vector2 positionValue;
        private Vector2 pressPositionValue;
        private int pointerIdValue;

        public Vector2 position
        {
            get { return this.positionValue; }
            set { this.positionValue = value; }
        }

        public Vector2 pressPosition
        {
            get { return this.pressPositionValue; }
            set { this.pressPositionValue = value; }
        }

        public int pointerId
        {
            get { return this.pointerIdValue; }
            set { this.pointerIdValue = value; }
        }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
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
