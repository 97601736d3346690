// Stand-in for the game engine's UI and event system (no engine runs here): plain holders of what the
// panels show; the player's click reaches IPointerClickHandler.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }

    public class InputField : Component
    {
        public string text;

        public bool isFocused { get; private set; }

        public void ActivateInputField() => isFocused = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
    }

    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
