// Stand-in for Catlike Coding's TextBox: a child object that would draw part of a TextBox's text.
using UnityEngine;

namespace CatlikeCoding.TextBox
{
    public class TextRenderer : MonoBehaviour
    {
    }
}
