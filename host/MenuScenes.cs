// The menu scenes' setups: main menu, world chooser and world map.
using UnityEngine;

public static class MenuScenes
{
    public static void MainMenu()
    {
        Scenes.Camera();
    }

    public static void WorldChooser()
    {
        Scenes.Camera();
    }

    public static void WorldMap()
    {
        Scenes.Camera();
    }
}
