// Stand-in for the Unity engine's EventSystem (UnityEngine.EventSystems); the host says whether the pointer is over UI. Not Unity's code.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem current_;
        /// <summary>Never null: a default one when none was set.</summary>
        public static EventSystem current { get => current_ ??= new EventSystem(); }
        /// <summary>Stub-only: set by the host when the pointer is over a UI element.</summary>
        public static bool pointerOverUI;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}
