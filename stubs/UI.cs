// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems) and TextMeshPro (TMPro): not
// Unity, only what the game's scripts call. Nothing is drawn; labels and images keep their values.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Selectable : Behaviour
    {
        /// <summary>Lit while the pointer is over it.</summary>
        public bool isPointerInside { get; private set; }

        /// <summary>
        /// Only sets the flag; Unity's Selectable also changes its highlight state on enter and
        /// exit.
        /// </summary>
        public void OnPointerEnter(EventSystems.PointerEventData eventData) => isPointerInside = true;

        public void OnPointerExit(EventSystems.PointerEventData eventData) => isPointerInside = false;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public bool alreadySelecting { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        void Awake() => current = this;

        /// <summary>The object selected before is told OnDeselect.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting || selected == currentSelectedGameObject)
                return;
            alreadySelecting = true;
            GameObject previous = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            // Only the previous object gets an event here, unlike Unity, which also sends OnSelect
            // to the newly selected one.
            if (previous != null)
                foreach (IDeselectHandler handler in previous.GetComponents<IDeselectHandler>())
                    handler.OnDeselect(new BaseEventData(this));
            alreadySelecting = false;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }
}
