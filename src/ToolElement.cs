/*
 * A booster tool shown in the level start window and the level's tool panel, bound to a
 * LevelDataToolXML.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class ToolElement : BinderComponent
{
    public bool IsLocked;
    public TextBox textBoxCount;

    public LevelDataToolXML Source
    {
        get { return BindingSource as LevelDataToolXML; }
    }

    void Awake()
    {
        EventManager.onToolsUpdated += OnToolsUpdated;
    }

    void OnDestroy()
    {
        EventManager.onToolsUpdated -= OnToolsUpdated;
    }

    void OnToolsUpdated(int count)
    {
        if (Source != null)
        {
            RefreshBindings();
        }
    }

    // Shows how many of this tool the player owns.
    public override void RefreshBindings()
    {
        int count = ProgressManager.Instance.PlayerDataXml.Tools[Source.Type].Count;
        FontManager.Instance.SetTextBoxWithText(textBoxCount, count.ToString());
    }

    // A tap: TouchManager starts the tool, or asks to buy it when none is left.
    void OnMouseUp()
    {
        EventManager.Instance.OnClick("ButtonTool", gameObject, Source.Type.ToString());
    }

    // The tool a tool tutorial points at stays tappable while the tutorial covers the others.
    public void SetTutorial()
    {
        IsLocked = false;
        collider2D.enabled = true;
    }
}
