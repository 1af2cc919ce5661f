// One goal shown in the level start window, bound to a LevelDataGoalXML.
namespace BindingsExample
{
    public class WindowStartLevel_GoalElement : BinderComponent
    {
        public override void RefreshBindings()
        {
            throw new System.NotImplementedException("[3 navigation]");
        }
    }
}
