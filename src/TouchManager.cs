// Holds the input state shared by menus and map (open window, scene loading, waiting), the item being bought and the hideable HUD elements.
using UnityEngine;
using System.Collections;

public class TouchManager : MonoBehaviour
{
    public static string currentWindow = string.Empty;
    public static bool isVisibleWindow;
    public static bool loadingLevel;

    private static TouchManager instance = null;
    public static TouchManager Instance
    {
        get { return instance; }
    }

    public SceneLoader clouds;
    public string previouslyWindow = "empty";
    public CurrentUseItem currentUseItem = new CurrentUseItem();
    public CurrentUseItem CurrentUseItemm
    {
        get { return currentUseItem; }
    }
    public bool isWaiting { get; set; }
    public bool AvatarWorldMap { get; set; }

    // Names of the GUI elements (GUIMovableScript.windowName) hidden while a window or story covers the screen.
    public string[] hideableGUI;

    private void Awake()
    {
        if ((instance != null) && (instance != this))
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
        EventManager.onClick += OnLevelClick;
    }

    // The level's own clicks: its end (back to the world map, or a replay), the reshuffle window and the treasure-hunt info.
    private void OnLevelClick(string elementName, GameObject sender, string parameter)
    {
        switch (elementName)
        {
            case "FinishLevel":
                if (parameter == "no_moves")
                    EventManager.Instance.OnNoMoreMovesAndQuit();
                else
                    StartCoroutine(clouds.LoadLevel(parameter == "restart" ? "island_1" : "WorldMapScene"));
                break;
            case "Reshuffling":
                currentWindow = parameter == "show" ? "WindowReshuffling" : string.Empty;
                if (parameter == "show")
                    EventManager.Instance.OnFinishTransitionGUIElement("WindowReshuffling", "show");
                break;
            case "WindowCoinInfo":
                EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowCoinInfo");
                break;
        }
    }

    public void ShowHideableGUI()
    {
        foreach (string element in hideableGUI)
        {
            EventManager.Instance.OnShowGUIElement(element);
        }
    }

    public void HideHideableGUI()
    {
        foreach (string element in hideableGUI)
        {
            EventManager.Instance.OnHideGUIElement(element);
        }
    }

    public IEnumerator LoadNextScene()
    {
        return clouds.LoadLevel(AppManager.nextSceneName);
    }

    public void Buy(bool fromAds)
    {
        throw new System.NotImplementedException("[7 shop]");
    }
}
