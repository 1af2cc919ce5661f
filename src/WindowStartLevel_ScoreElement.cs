// The score goal shown in the level start window, bound to a LevelDataScoreXML.
namespace BindingsExample
{
    public class WindowStartLevel_ScoreElement : BinderComponent
    {
        public override void RefreshBindings()
        {
            throw new System.NotImplementedException("[3 navigation]");
        }
    }
}
