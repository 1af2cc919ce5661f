// A booster tool shown in the level start window and the level's tool panel, bound to a LevelDataToolXML.
using CatlikeCoding.TextBox;

public class ToolElement : BinderComponent
{
    public bool IsLocked;
    public TextBox textBoxCount;

    public LevelDataToolXML Source
    {
        get { return BindingSource as LevelDataToolXML; }
    }

    // Shows how many of this tool the player owns.
    public override void RefreshBindings()
    {
        int count = ProgressManager.Instance.PlayerDataXml.Tools[Source.Type].Count;
        FontManager.Instance.SetTextBoxWithText(textBoxCount, count.ToString());
    }

    public void SetTutorial()
    {
        throw new System.NotImplementedException("[6 boosters]");
    }
}
