// Stand-in for Catlike Coding's TextBox: keeps its text and scale, renders nothing.
using UnityEngine;

namespace CatlikeCoding.TextBox
{
    public class TextBox : MonoBehaviour
    {
        public float textScale = 1f;
        public string text = string.Empty;

        public void SetText(string text) { this.text = text; }

        public void RenderText() { }

        public int TextRendererCount { get { return GetComponentsInChildren<TextRenderer>(true).Length; } }

        public TextRenderer GetTextRenderer(int index) { return GetComponentsInChildren<TextRenderer>(true)[index]; }
    }
}
