// A booster tool shown in the level start window and the level's tool panel, bound to a LevelDataToolXML.
public class ToolElement : BinderComponent
{
    public bool IsLocked;

    public LevelDataToolXML Source
    {
        get { return BindingSource as LevelDataToolXML; }
    }

    public override void RefreshBindings()
    {
        throw new System.NotImplementedException("[3 navigation]");
    }

    public void SetTutorial()
    {
        throw new System.NotImplementedException("[6 boosters]");
    }
}
