/*
 * The score goal shown in the level start window, bound to a LevelDataScoreXML.
 */
using CatlikeCoding.TextBox;

namespace BindingsExample
{
    public class WindowStartLevel_ScoreElement : BinderComponent
    {
        public TextBox textBoxScore;

        public override void RefreshBindings()
        {
            FontManager.Instance.SetTextBoxWithText(textBoxScore, ((LevelDataScoreXML)BindingSource).Limit.ToString());
        }
    }
}
