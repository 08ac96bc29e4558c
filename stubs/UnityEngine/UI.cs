// Stand-in for UnityEngine.UI (Image, Text, Button): plain replacements, not the engine. Nothing
// is drawn; Click stands for the event system's pointer click.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public struct ColorBlock
    {
        public float colorMultiplier;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { colorMultiplier = 1 };

        /// <summary>
        /// A pointer click: it reaches onClick only when the button is active and interactable.
        /// </summary>
        public void Click()
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }
}
