// The scenes that the code loads by name, built in code with only the objects, components and
// fields that the code finds by name, tag or type. Registration order gives the build index
// (island_1, the level scene, is index 3 as VersionScript expects).
using System;
using UnityEngine;

public static class Scenes
{
    public const string BootScene = "Boot";

    public static void Register()
    {
        // .NET's own WebClient (the public-IP lookup) reaches the replacement server as a proxy, or nothing when none is set.
        System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://" + (Environment.GetEnvironmentVariable("GAME_HTTP_HOST") ?? "127.0.0.1:9"));
        EngineLoop.RegisterScene(BootScene, Boot);
        EngineLoop.RegisterScene("MainMenuScene", MenuScenes.MainMenu);
        EngineLoop.RegisterScene("WorldChooser", MenuScenes.WorldChooser);
        EngineLoop.RegisterScene("island_1", LevelScene.Island);
        EngineLoop.RegisterScene("WorldMapScene", MenuScenes.WorldMap);
    }

    // Builds an object inactive, lets setup add its components and fields, then activates it, so
    // Awake and OnEnable run once everything is in place.
    public static GameObject Build(string name, Action<GameObject> setup, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent;
        setup(go);
        go.SetActive(true);
        return go;
    }

    static void Boot()
    {
        Build("EventManager", g => g.AddComponent<EventManager>());
        Build("ElementManager", g => g.AddComponent<ElementManager>());
        Build("OrientationManager", g => g.AddComponent<OrientationManager>());
        Build("CORE", g =>
        {
            var app = g.AddComponent<AppManager>();
            app.adsManager = g.AddComponent<AdsManager>();
            g.AddComponent<IAPManager>();
            app.saveManager = g.AddComponent<SaveManager>();
        });
        Build("ProgressManager", g => g.AddComponent<ProgressManager>());
        Build("ConditionsManager", g => g.AddComponent<ConditionsManager>());
        Build("ShopManager", g => g.AddComponent<ShopManager>());
        Build("MusicManager", g => { g.AddComponent<AudioSource>(); g.AddComponent<MusicManager>(); });
        Build("SoundManager", g => g.AddComponent<SoundManager>());
        Build("TouchManager", g => g.AddComponent<TouchManager>());
        Build("SpecialLevelManager", g => g.AddComponent<SpecialLevelManager>());
        Build("PublisherInizializer", g => g.AddComponent<PublisherInizializer>());
        Build("Clouds_splash", g =>
        {
            var background = new GameObject("Background");
            background.transform.parent = g.transform;
            var bar = new GameObject("ProgressBar");
            bar.transform.parent = g.transform;
            g.AddComponent<ManagedElement>().key = "Clouds_splash";
            var loader = g.AddComponent<SceneLoader>();
            loader.background = background;
            loader.progressBar = bar.transform;
            g.AddComponent<DontDestroyObject>();
        });
        Build("DebugConsole", g => { g.AddComponent<DebugConsole>(); g.AddComponent<DontDestroyObject>(); });
        Build("GUI", g =>
        {
            g.AddComponent<ManagedElement>().key = "GUI";
            var loader = g.AddComponent<ResourcesLoader>();
            loader.InstantiateOnAwake = false;
            loader.FolderPath = new[] { "Prefabs", "GUI" };
            loader.Prefabs = new[] { "GUI" };
        });
        Build("GameSparks", g => g.AddComponent<GameSparksUnity>());
        Build("_Facebook_", g => g.AddComponent<FacebookManager>());
        Camera();
    }

    public static void Camera()
    {
        Build("Main Camera", g =>
        {
            g.tag = "MainCamera";
            g.AddComponent<UnityEngine.Camera>().orthographic = true;
        });
    }
}
