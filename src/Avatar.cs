/*
 * Places the player's avatar on the world map and animates it between level markers. Start looks
 * up the map scene, may play a one-time greeting, then sets the avatar prefab, its position and
 * its facing, and finally marks the avatar as initialized. ShowNewLevel puts the avatar on the
 * previous marker and starts MoveTo. MoveTo waits, then tweens the avatar to the target marker.
 * When the tween ends, FinishMoveTo asks the scene to start the current level. An avatar-updated
 * event, subscribed in Awake and removed in OnDestroy, reloads the avatar prefab.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

public class Avatar : MonoBehaviour
{
    public enum AvatarStatus { LOCKED, OWNED }

    /// <summary>
    /// Zero-based index into WorldMapScene.MapLevelControls, taken as a level Id minus one.
    /// </summary>
    public int CurrentLevel { get; set; }
    WorldMapScene WorldMapScene { get; set; }

    [RequiredValue]
    public GameObject AvatarHost;

    [RequiredValue]
    public ParticleSystem LevelButtonEffect;


    /// <summary>
    /// True from the start of the MoveTo tween until FinishMoveTo runs.
    /// </summary>
    public bool DuringTransform { get; private set; }
    /// <summary>
    /// Set at the end of Start. MoveTo waits on this flag, so the scene reference and the starting
    /// position exist before the tween begins.
    /// </summary>
    public bool Initialized { get; private set; }


    public void Awake()
    {
        EventManager.onAvatarUpdated += EventManager_onAvatarUpdated;
        this.CheckComponentFields();
    }

    void Start()
    {
        WorldMapScene = ElementManager.Instance.Get<WorldMapScene>("WorldMapSceneComponentId");

        // The flag is reset to 0 right after the voice line plays, so the line plays only on the
        // first map load after coming from the menu.
        if (PlayerPrefs.GetInt("FromMenu") == 1)
        {
            VoiceManager.Instance.PlayOneSound("lets_start_the_journey_01");
            PlayerPrefs.SetInt("FromMenu", 0);
        }
        RefreshAvatar();
        // RefreshRotation reads the CurrentLevel and the position set here, so this order is
        // required.
        RefreshPosition();
        RefreshRotation();

        Initialized = true;
    }

    void OnDestroy()
    {
        EventManager.onAvatarUpdated -= EventManager_onAvatarUpdated;
    }

    #region Refresh

    public void RefreshAvatar()
    {
        var worldInfo = LevelsManager.GetWorldInfo(WorldMapScene.LastWorldId);
        string prefabPath = AvatarsManager.CurrentAvatar.PrefabPath;

        // A world-level override wins only if its id matches a known avatar. An unmatched id falls
        // back to the player's current avatar prefab.
        if (worldInfo != null && !string.IsNullOrEmpty(worldInfo.OverrideAvatarId))
        {
            var overrideAvatar = AvatarsManager.AvatarsInfo.Avatars.FirstOrDefault(s => s.Id == worldInfo.OverrideAvatarId);
            if (overrideAvatar != null)
                prefabPath = overrideAvatar.PrefabPath;
        }

        AvatarHost.ReplaceChildren(prefabPath);
    }

    public void RefreshPosition()
    {
        // Example: last available level Id 5 gives index 4. If the last level played in this world
        // is 3 (above 0 and below 4), CurrentLevel becomes 2. A missing world gives -1 and keeps
        // index 4.
        CurrentLevel = ProgressManager.Instance.FindLastAvailableLevel().Id - 1;

        var worldId = WorldMapScene.LastWorldId;
        var lastPlayedLevelInWorldId = worldId == null ? -1 : SaveManager.GetLastPlayedLevel(worldId);

        if (lastPlayedLevelInWorldId > 0 && lastPlayedLevelInWorldId < CurrentLevel)
            CurrentLevel = lastPlayedLevelInWorldId - 1;

        var pos = WorldMapScene.MapLevelControls[CurrentLevel].transform.position;
        // Only x and y are copied from the marker, so the avatar keeps its own depth.
        gameObject.transform.position = new Vector3(pos.x, pos.y, this.gameObject.transform.position.z);

        SetParticle(true);
    }

    public void RefreshRotation()
    {
        bool turnRight = true;

        // The avatar faces the next marker. On the last marker it compares against its own marker
        // instead.
        if (CurrentLevel < WorldMapScene.MapLevelControls.Length - 1)
            turnRight = this.transform.position.x < WorldMapScene.MapLevelControls[CurrentLevel + 1].transform.position.x;
        else
            turnRight = this.transform.position.x < WorldMapScene.MapLevelControls[CurrentLevel].transform.position.x;

        var scale = transform.localScale;

        // The sign of scale.x mirrors the sprite, and Abs keeps its size. For example, 0.8 or -0.8
        // becomes 0.8 for right and -0.8 for left.
        if (turnRight)
            scale.x = Mathf.Abs(scale.x);
        else
            scale.x = Mathf.Abs(scale.x) * -1;

        transform.localScale = scale;
    }

    #endregion


    public void ShowNewLevel()
    {
        CurrentLevel = ProgressManager.Instance.FindLastAvailableLevel().Id - 1;
        // CheckIsNoWindows treats this waiting flag as a blocking state.
        TouchManager.Instance.isWaiting = true;
        // The start marker is the previous level, clamped at 0. With CurrentLevel 0, the start and
        // the target are the same marker, so CalculateDuration returns 0.
        int baseCurrentLevel = CurrentLevel - 1 >=0 ? CurrentLevel - 1 : 0;

        var pos = WorldMapScene.MapLevelControls[baseCurrentLevel].transform.position;
        gameObject.transform.position = new Vector3(pos.x, pos.y, this.gameObject.transform.position.z);

        var targetPos = WorldMapScene.MapLevelControls[CurrentLevel].transform.position;

        StartCoroutine(MoveTo(
            targetPos,
            CalculateDuration(targetPos, 1.5f),
			Holoville.HOTween.EaseType.Linear));
    }

    public IEnumerator MoveTo(Vector3 targetPos, float durationTime, Holoville.HOTween.EaseType easeType)
    {
        // There is a fixed 2-second pause before walking. After it, the coroutine waits frame by
        // frame until Start has finished.
        yield return new WaitForSeconds(2f);

        while (!Initialized)
            yield return null;

        SoundManager.Instance.PlayOneSound("footsteps");
        RefreshRotation();
        SetParticle(false);
        DuringTransform = true;

        // The tween keeps the current z. Its completion callback, FinishMoveTo, restarts the
        // particle and launches the level.
        Holoville.HOTween.TweenParms paramPos = new Holoville.HOTween.TweenParms().Prop("position", 
		                                                                                 new Vector3(targetPos.x, targetPos.y, this.gameObject.transform.position.z)).Ease(easeType).OnComplete(FinishMoveTo);
        Holoville.HOTween.HOTween.To(gameObject.transform, durationTime, paramPos);
    }

    void SetParticle(bool value)
    {
        // Unity's object truth test skips an effect that is unassigned or destroyed.
        if (LevelButtonEffect)
        {
            if (value)
                LevelButtonEffect.Play();
            else
                LevelButtonEffect.Stop();
        }
    }

    void FinishMoveTo()
    {
        SetParticle(true);
        StartCoroutine(WorldMapScene.StartCurrentLevel());
        DuringTransform = false;
    }

    bool CheckIsNoWindows()
    {
        // Returns true only when no tween is playing, no window name is set and the touch manager
        // is not waiting.
        return Holoville.HOTween.HOTween.GetAllPlayingTweens().Count <= 0
            && TouchManager.currentWindow.Equals(string.Empty)
            && !TouchManager.Instance.isWaiting;
    }

    /// <summary>
    /// Only x and y are compared. Identical positions return 0 so the tween finishes at once; any
    /// difference returns the given duration unchanged.
    /// </summary>
    public float CalculateDuration(Vector3 targetPos, float durationTime)
    {
        Vector2 v1 = new Vector2(targetPos.x, targetPos.y);
        Vector2 v2 = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);

        if (v1 != v2)
        {
            return durationTime;
        }
        return 0f;
    }



    void EventManager_onAvatarUpdated()
    {
        RefreshAvatar();
    }
}
