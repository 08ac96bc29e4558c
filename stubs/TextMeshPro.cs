// Stand-in for TextMeshPro's UI text: a plain replacement that keeps its text. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
