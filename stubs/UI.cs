// Stand-in for the Unity engine: the UI components that the scripts in src/ use. Nothing is drawn; the host
// reads the texts and clicks the buttons through Engine.Click.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public sealed class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        public bool interactable = true;
    }

    public sealed class Text : Component
    {
        public string text = "";
    }

    public sealed class RawImage : Component
    {
        public Rect uvRect = new Rect(Vector2.zero, Vector2.one);
    }
}
