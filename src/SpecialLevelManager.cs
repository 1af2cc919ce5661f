/*
 * Persistent singleton that counts levels played within a special level and compares the count
 * with that level's LevelsToPlay, reading the configuration through LevelsManager.
 */
using UnityEngine;

public class SpecialLevelManager : MonoBehaviour
{

    #region singleton
    private static SpecialLevelManager instance;
    public static SpecialLevelManager Instance
    {
        get { return instance; }
    }
    #endregion

    public static string CurrentLevelId = string.Empty;

    public int CurrentPlayedLevels;
    public int LivesToSubtract = -1;

    AdditionalWorld currentEvent;

    void Awake()
    {
        // A second copy, for example one in a later scene, destroys itself, so the first instance
        // and its counter survive scene loads.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Editor shortcut: pressing B counts one more played level.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.B))
        {
            CurrentPlayedLevels += 1;
        }
    }

    public SpecialLevel GetSpecialLevel(string id)
    {
        return LevelsManager.GetSpecialLevel(id);
    }

    /// <summary>
    /// The id must name an existing special level, because the lookup result is dereferenced
    /// directly.
    /// </summary>
    public int GetLivesToPlay(string id)
    {
        return GetSpecialLevel(id).LivesToPlay;
    }

    public int GetLevelsToPlay(string id)
    {
        return GetSpecialLevel(id).LevelsToPlay;
    }

    public bool AreLevelsSacrifices(string id)
    {
        // Example: with LevelsToPlay 3, this turns true once three levels have been played.
        return CurrentPlayedLevels >= GetLevelsToPlay(id);
    }
}
