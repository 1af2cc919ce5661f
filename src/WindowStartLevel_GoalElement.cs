/*
 * One goal shown in the level start window, bound to a LevelDataGoalXML.
 */
using CatlikeCoding.TextBox;

namespace BindingsExample
{
    public class WindowStartLevel_GoalElement : BinderComponent
    {
        public TextBox textBoxGoal;

        public override void RefreshBindings()
        {
            LevelDataGoalXML goal = (LevelDataGoalXML)BindingSource;
            FontManager.Instance.SetTextBoxWithText(textBoxGoal, goal.Type + " x" + goal.Limit);
        }
    }
}
