// Stand-in for Unity's UI module (UnityEngine.UI), part of the host that is not rebuilt: only the
// members that the game's scripts and the console start call.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;

        /// <summary>The handler that the scene binds to the button; the start calls it on a click.</summary>
        public System.Action onClick;
    }

    public class Image : Behaviour
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }
}
