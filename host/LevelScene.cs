// The level scene's setup (island_1): the board object "LevelMain" and the HUD objects that the level's code finds by name, key or type.
using CatlikeCoding.TextBox;
using UnityEngine;

public static class LevelScene
{
    public static void Island()
    {
        Scenes.Camera();
        if (FontManager.Instance == null) Scenes.Build("FontManager", g => g.AddComponent<FontManager>());
        if (VoiceManager.Instance == null) Scenes.Build("VoiceManager", g => { g.AddComponent<AudioSource>(); g.AddComponent<VoiceManager>(); });
        if (SpecialLevelManager.Instance == null) Scenes.Build("SpecialLevelManager", g => g.AddComponent<SpecialLevelManager>());
        Scenes.Build("WindowShadow", g => g.AddComponent<GUIShadowWindow>().shadowObject = Child(g, "Shadow", c => c.AddComponent<SpriteRenderer>()));
        Scenes.Build("EpicModeEffect", g => { });
        Scenes.Build("Tutorial", g =>
        {
            for (int i = 1; i <= 4; i++) Child(g, "shadow" + i, c => c.AddComponent<SpriteRenderer>());
            Child(g, "text", c => { Child(c, "TextBox", t => t.AddComponent<TextBox>()); c.AddComponent<TextControl>(); });
            Child(g, "hand", c => Child(c, "HandAnimation", a => a.AddComponent<Animator>()));
            g.AddComponent<TutorialsManager>();
        });
        Scenes.Build("BigCounter", g => g.AddComponent<BigCounterControl>());
        Scenes.Build("Goal", g =>
        {
            var goal = g.AddComponent<GoalControl>();
            goal.goalGO = Child(g, "GoalIcon", c => { });
            goal.goalCompletedGO = Child(g, "GoalCompleted", c => { });
            goal.currentPointsGO = Child(g, "GoalCount", c => c.AddComponent<TextBox>()).GetComponent<TextBox>();
        });
        foreach (string key in new[] { "TimerEpicP", "TimerEpicL" })
            Scenes.Build(key, g =>
            {
                Child(g, "timerTextBox", c => c.AddComponent<TextBox>());
                g.AddComponent<Animator>();
                g.AddComponent<ReferenceManager>();
                g.AddComponent<ManagedElement>().key = key;
            });
        Scenes.Build("LevelMain", g =>
        {
            g.AddComponent<Gameplay>();
            g.AddComponent<Board>();
            g.AddComponent<EffectsManager>().Reshufle = Resources.Load<GameObject>("Prefabs/Specials/Egypt/xReshuffle");
            g.AddComponent<GUITimerEpic>();
            g.AddComponent<Level>();
            g.AddComponent<ManagedElement>().key = "LevelMain";
        });
        // The boosters (after LevelMain: Tools' Start reads the board) and their panel: one button a tool of the level, and the accept, deny and turn buttons.
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Tools/Tools"));
        var tools = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Tools/ToolsPanel"))).transform.Find("Panel/Tools");
        var levelTools = ProgressManager.Instance.LevelDataXML.Tools;
        for (int i = 0; i < levelTools.Length; i++)
        {
            var button = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Tools/Tool"));
            button.name = "Tool" + levelTools[i].Type;
            button.transform.parent = tools;
            button.transform.localPosition = new Vector3(-2.5f + i, -4.8f, 0);
            button.GetComponent<ToolElement>().SetBinding(levelTools[i]);
        }
    }

    static GameObject Child(GameObject parent, string name, System.Action<GameObject> setup)
    {
        return Scenes.Build(name, setup, parent.transform);
    }
}
