// Stand-in for TextMeshPro (TMPro): text components that keep their text.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center, Left }
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize;
        public TextAlignmentOptions alignment;
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
