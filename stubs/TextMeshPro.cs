// Stand-in for TextMeshPro, which can't be had here: a text component that keeps its settings.
// Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, Center, Left, Right }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public bool enableWordWrapping = true;
        public TextAlignmentOptions alignment;
        public float fontSize = 36f;
        public Color32 faceColor;
    }
}
