// The menu scenes' setups: main menu, world chooser and world map.
using System.Linq;
using CatlikeCoding.TextBox;
using UnityEngine;

public static class MenuScenes
{
    public static void MainMenu()
    {
        // Built unconditionally here, without the Instance check that the level scene uses.
        Scenes.Build("VoiceManager", g => { g.AddComponent<AudioSource>(); g.AddComponent<VoiceManager>(); });
        // A root-level button whose onClickParameter stays empty.
        Button("ButtonPlay", new Vector3(0, -2, 0), null);
        Scenes.Camera();
    }

    public static void WorldChooser()
    {
        // The parameter is a scene name registered in Scenes.Register, so tapping back passes
        // "MainMenuScene" with the click.
        Button("ButtonBack", new Vector3(2.2f, 4.4f, 0), null).GetComponent<ButtonControl>().onClickParameter = "MainMenuScene";
        // The drag area behind the worlds; only the front world's collider is on.
        Scenes.Build("MapScroller", g =>
        {
            // z = 1 places the scroller behind the world buttons, which sit at the scroller's
            // depth plus their own local offsets.
            g.transform.position = new Vector3(0, 0, 1);
            g.AddComponent<BoxCollider2D>().size = new Vector2(6, 10);
            var scroller = g.AddComponent<MapScroller>();
            scroller.X = 2;
            scroller.Y = 0.5f;
            scroller.Z = 2;
            // The highlight is a bare child object with no components.
            scroller.highlight = Child(g, "Highlight");
            // One world a saved world, in the order of AdditionalWorlds.
            scroller.maps = SaveManager.GetSaves().Keys
                .Select(id => Scenes.Build(id, m => World(m, id), g.transform).GetComponent<MapButton>()).ToArray();
        });
        Scenes.Camera();
    }

    /// <summary>
    /// Fills one world button. Its Art, Stars, Locked and Preview children are plain objects
    /// created under the world, and MapButton's fields are wired to them.
    /// </summary>
    static void World(GameObject g, string worldId)
    {
        g.tag = "Map";
        g.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        var map = g.AddComponent<MapButton>();
        map.worldId = worldId;
        map.animator = Child(g, "Art").AddComponent<Animator>();
        // The name text starts as the raw world id rather than a localized name.
        map.textBoxName = Text(g, "Name", worldId);
        map.stars = Child(g, "Stars");
        // The stars TextBox sits on the Stars object itself, so map.stars and map.textBoxStars
        // refer to the same child.
        map.textBoxStars = map.stars.AddComponent<TextBox>();
        map.locked = Child(g, "Locked");
        map.locked.AddComponent<Animator>();
        // The price text starts empty, under the Locked child rather than under the world.
        map.textBoxPrice = Text(map.locked, "Price", "");
        map.preview = Child(g, "Preview");
    }

    public static void WorldMap()
    {
        Button("ButtonBack", new Vector3(2.2f, 4.4f, 0), null).GetComponent<ButtonControl>().onClickParameter = "WorldChooser";
        // The level count is read once for the last world and used both for the level buttons and
        // for the camera's scroll limit.
        int count = SaveManager.GetLevelsCount(WorldMapScene.LastWorldId);
        Scenes.Build("WorldMapScene", g =>
        {
            g.AddComponent<ManagedElement>().key = ElementManager.WorldMapSceneComponentId;
            var scene = g.AddComponent<WorldMapScene>();
            // Level ids run from 1 to count. A count of 0 gives an empty array, while a negative
            // count makes Enumerable.Range throw ArgumentOutOfRangeException.
            scene.MapLevelControls = Enumerable.Range(1, count).Select(id => Level(g, id)).ToArray();
            // A map easter egg: a cloud that flies off when tapped (InstAction reads its parent's parent).
            Scenes.Build("Cloud1", c =>
            {
                // Cloud1 is parented under a Clouds child of WorldMapScene, so its parent's parent
                // is the WorldMapScene object.
                c.transform.position = new Vector3(0, -1, -1);
                c.AddComponent<BoxCollider2D>();
                // The sprite is hidden, but the object keeps its collider.
                c.AddComponent<SpriteRenderer>().enabled = false;
                var egg = c.AddComponent<InstAction>();
                egg.eventName = "Chmura_move";
                egg.soundName = string.Empty;
                egg.elemId = 1;
                egg.NeedLevelReached = 1;
            }, Child(g, "Clouds").transform);
            // The avatar is built with no parent, so it is a root object; only the scene's
            // reference points to it.
            scene.avatar = Scenes.Build("Avatar", a =>
            {
                a.transform.position = new Vector3(0, 0, -1);
                var avatar = a.AddComponent<Avatar>();
                avatar.AvatarHost = Child(a, "AvatarHost");
                avatar.LevelButtonEffect = Child(a, "LevelButtonEffect").AddComponent<ParticleSystem>();
            }).GetComponent<Avatar>();
        });
        // The running event's banner and the special level's button, filled from AdditionalWorlds while their dates run.
        Scenes.Build("SpecialEventHost", g => g.AddComponent<SpecialEventHostLogic>());
        Scenes.Build("SpecialLevelHost", g =>
        {
            g.transform.position = new Vector3(2.2f, 3.2f, 0);
            var host = g.AddComponent<SpecialLevelHostLogic>();
            // The host is fixed to the XmasDig id and is placed at its own transform.
            host.id = "XmasDig";
            host.prefabType = SpecialLevelHostLogic.PrefabType.Level;
            host.instantiateOnStart = true;
            host.placement = g.transform;
        });
        // Built here instead of through Scenes.Camera, because this camera also needs
        // MovableCamera and CameraScaling.
        Scenes.Build("Main Camera", g =>
        {
            g.tag = "MainCamera";
            g.AddComponent<Camera>().orthographic = true;
            var movable = g.AddComponent<MovableCamera>();
            movable.minY = 0;
            // The top limit follows the level spacing of 1.2. For example, count 10 gives 9 * 1.2
            // - 8 = 2.8, and count 1 gives -8.
            movable.maxY = (count - 1) * 1.2f - 8;
            g.AddComponent<CameraScaling>();
        });
        // The story's dialog window (tapped to go on) and the shadow that ScenarioScript finds by tag.
        Scenes.Build("DialogWindow", g =>
        {
            g.transform.position = new Vector3(0, -6.2f, -2);
            g.AddComponent<BoxCollider2D>().size = new Vector2(5, 1.5f);
            var window = g.AddComponent<DialogWindow>();
            // The window starts with an empty text and gets its content from DialogWindow.Show.
            window.text = Text(g, "Text", string.Empty);
            window.avatarPlace = Child(g, "AvatarPlace").transform;
        });
        // Built as a root object with only a SpriteRenderer.
        Scenes.Build("Shadow", g => { g.tag = "Shadow"; g.AddComponent<SpriteRenderer>(); });
    }

    // Level buttons zigzag up the map from the bottom of the screen.
    static LevelControl Level(GameObject parent, int id)
    {
        // Odd ids sit left at x = -1.2 and even ids right at x = 1.2, rising 1.2 per level from y
        // = -4. For example, id 1 is at (-1.2, -4), id 2 at (1.2, -2.8) and id 3 at (-1.2, -1.6).
        var position = new Vector3(id % 2 == 1 ? -1.2f : 1.2f, -4 + (id - 1) * 1.2f, 0);
        return Scenes.Build("Level" + id, g =>
        {
            // Scenes.Build parents the object before setup runs, so this sets the world position
            // under the already attached parent.
            g.transform.position = position;
            g.AddComponent<BoxCollider2D>();
            var level = g.AddComponent<LevelControl>();
            level.levelId = id;
            level.locked = Child(g, "Locked");
            level.stars = new[] { Child(g, "Star1"), Child(g, "Star2"), Child(g, "Star3") };
            // Only level 2 of the Egypt world gets a story.
            if (id == 2 && WorldMapScene.LastWorldId == "Egypt") Story(g);
        }, parent.transform).GetComponent<LevelControl>();
    }

    // Egypt's level 2 story, played from its start window: two lines of dialog, then the level starts.
    static void Story(GameObject level)
    {
        // Scenes.Build activates the story before SetActive(false) hides it again. Its components
        // have therefore already woken once by the time it is hidden under the level.
        Scenes.Build("Story", g =>
        {
            var scenario = g.AddComponent<ScenarioScript>();
            scenario.avatarPrimaryPath = "Avatar0";
            scenario.avatarSecondaryPath = "Avatar1";
            for (int i = 1; i <= 2; i++)
            {
                // The lines are added to dialogs in order, Line1 then Line2, with the keys
                // Story.Egypt1 and Story.Egypt2.
                var line = Child(g, "Line" + i).AddComponent<DialogItem>();
                line.textKey = "Story.Egypt" + i;
                // The primary avatar speaks the first line and the secondary avatar speaks the
                // second.
                line.secondarySpeaks = i == 2;
                scenario.dialogs.Add(line);
            }
        }, level.transform).SetActive(false);
    }

    /// <summary>
    /// Builds a tappable button. A null parent leaves it at the root, and position is a world
    /// position.
    /// </summary>
    static GameObject Button(string name, Vector3 position, Transform parent)
    {
        return Scenes.Build(name, g =>
        {
            g.transform.position = position;
            g.AddComponent<BoxCollider2D>();
            g.AddComponent<ButtonControl>();
        }, parent);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Passing false to SetParent keeps the child's local position at zero, so it sits at the
        // parent's position whatever the parent's transform is.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// Adds a TextBox with initial text on a new child and returns the TextBox.
    /// </summary>
    static TextBox Text(GameObject parent, string name, string text)
    {
        var box = Child(parent, name).AddComponent<TextBox>();
        box.text = text;
        return box;
    }
}
