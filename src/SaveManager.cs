/*
 * Keeps the level progress of each world (worlds and sizes from AdditionalWorlds) and of the
 * special levels, saved encrypted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Set by Init; every static method below reads through it, so Init must have run first.
    /// </summary>
    public static SaveManager instance;

    /// <summary>
    /// World id to that world's progress; GetWorld never reads this for "Default", which it takes
    /// from ProgressManager.
    /// </summary>
    public SerializableDictionary<string, LocalProgressXML> saves = new SerializableDictionary<string, LocalProgressXML>();
    private SerializableDictionary<string, LocalProgressLevelXML> specialLevels = new SerializableDictionary<string, LocalProgressLevelXML>();

    /// <summary>
    /// Loads both dictionaries from SecurePlayerPrefs when their keys exist, else keeps the empty
    /// ones, then fills in new worlds and writes both back.
    /// </summary>
    public void Init()
    {
        instance = this;
        if (SecurePlayerPrefs.HasKey("Saves"))
        {
            saves = Serializer.Crypto2DeserializeXML<SerializableDictionary<string, LocalProgressXML>>("Saves");
        }
        if (SecurePlayerPrefs.HasKey("SpecialLevels"))
        {
            specialLevels = Serializer.Crypto2DeserializeXML<SerializableDictionary<string, LocalProgressLevelXML>>("SpecialLevels");
        }
        AddMissingWorlds();
    }

    /// <summary>
    /// Only worlds with no entry get one, so a stored world keeps its levels as they are. A world
    /// of 3 levels gets ids 1, 2, 3 with states 1, 0, 0, so only the first is open. Ends with Save,
    /// so every caller also persists.
    /// </summary>
    private void AddMissingWorlds()
    {
        foreach (AdditionalWorld world in LevelsManager.AdditionalWorldsCollection.AdditionalWorlds)
        {
            if (!saves.ContainsKey(world.WorldId))
            {
                LocalProgressXML progress = new LocalProgressXML(world.LevelsCount);
                for (int i = 0; i < world.LevelsCount; i++)
                {
                    progress.Levels[i] = new LocalProgressLevelXML(i + 1, 0, 0, 0, world.WorldId);
                }
                progress.Levels[0].State = 1;
                saves.Add(world.WorldId, progress);
            }
        }
        Save();
    }

    /// <summary>
    /// Writes both dictionaries; ProgressManager's own progress for "Default" is not part of it.
    /// </summary>
    private void Save()
    {
        Serializer.Crypto2SerializeXML("Saves", saves);
        Serializer.Crypto2SerializeXML("SpecialLevels", specialLevels);
    }

    /// <summary>
    /// "Default" goes to ProgressManager; any other id must be a key of saves, or the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    private static LocalProgressXML GetWorld(string worldId)
    {
        return worldId == "Default" ? ProgressManager.Instance.LocalProgress : instance.saves[worldId];
    }

    /// <summary>
    /// Rebuilds fresh progress for every listed world while the special levels stay empty, and
    /// AddMissingWorlds writes the result.
    /// </summary>
    public static void ClearSaves()
    {
        instance.saves.Clear();
        instance.specialLevels.Clear();
        instance.AddMissingWorlds();
    }

    public static Dictionary<string, LocalProgressXML> GetSaves()
    {
        return instance.saves;
    }

    public static LocalProgressLevelXML GetLevelProgress(string worldId, int index)
    {
        // index is 0-based, one less than the level's Id.
        return GetWorld(worldId).Levels[index];
    }

    /// <summary>
    /// level.Id is 1-based: Id 4 becomes LastPlayedLevel 4 and writes Levels[3].
    /// </summary>
    public static void UpdateLevel(string worldId, LocalProgressLevelXML level)
    {
        GetWorld(worldId).LastPlayedLevel = level.Id;
        UpdateLevel(worldId, level.Id - 1, level);
    }

    /// <summary>
    /// Copies only State, Points and Stars onto the stored entry, which keeps its own Id and world
    /// id, then saves.
    /// </summary>
    public static void UpdateLevel(string worldId, int index, LocalProgressLevelXML level)
    {
        LocalProgressXML progress = GetWorld(worldId);
        progress.Levels[index].State = level.State;
        progress.Levels[index].Points = level.Points;
        progress.Levels[index].Stars = level.Stars;
        progress.UpdateLocalProgress();
        instance.Save();
    }

    public static void SetLevelState(string worldId, int id, int state)
    {
        GetWorld(worldId).SetLevelState(id, state);
        instance.Save();
    }

    public static int GetLevelsCount(string worldId)
    {
        return GetWorld(worldId).Levels.Length;
    }

    public static LocalProgressLevelXML FindLastAvailableLevel(string worldId)
    {
        return GetWorld(worldId).FindLastAvailableLevel();
    }

    public static int FindLastAvailableLevelIndex(string worldId)
    {
        return GetWorld(worldId).FindLastAvailableLevelIndex();
    }

    public static int GetLastPlayedLevel(string worldId)
    {
        return GetWorld(worldId).LastPlayedLevel;
    }

    public static int GetTotalStarsCount()
    {
        // Reads only the saves dictionary, so "Default" progress held in ProgressManager is not in
        // the sum.
        return instance.saves.Values.Sum(p => p.Levels.Sum(l => l.Stars));
    }

    public static int GetTotalCompletedLevelsCount()
    {
        // A level counts as completed at State 2 or above.
        return instance.saves.Values.Sum(p => p.Levels.Count(l => l.State >= 2));
    }

    public static bool IsWorldUnlocked(string worldId)
    {
        return GetWorld(worldId).Unlocked;
    }

    public static void UnlockWorld(string worldId)
    {
        GetWorld(worldId).Unlocked = true;
        instance.Save();
    }

    public static LocalProgressLevelXML GetSpecialLevelProgress(string id)
    {
        LocalProgressLevelXML progress;
        // An id never stored gives a new record (Id 1, zeros) that is not added until
        // UpdateSpecialLevel.
        return instance.specialLevels.TryGetValue(id, out progress) ? progress : new LocalProgressLevelXML(1, 0, 0, 0, id);
    }

    public static void UpdateSpecialLevel(string id, LocalProgressLevelXML progress)
    {
        // Replaces any earlier record for the id with the given object and writes at once.
        instance.specialLevels[id] = progress;
        instance.Save();
    }

    public static Dictionary<string, LocalProgressLevelXML> GetSpecialLevels()
    {
        return instance.specialLevels;
    }

    // Sends the main world's progress (PROGRESS) and the other worlds' (DATA) to the backend.
    public static void UploadSaves(Action<bool> callback)
    {
        // The DATA request is sent only after PROGRESS succeeds. The callback runs once: false if
        // PROGRESS failed, otherwise whether DATA succeeded.
        new GameSparks.Api.Requests.LogEventRequest_SAVE_PROGRESS()
            .Set_PROGRESS(Serializer.SerializeXMLToString(ProgressManager.Instance.LocalProgress))
            .Send(progress =>
            {
                if (progress.HasErrors)
                {
                    callback(false);
                    return;
                }
                new GameSparks.Api.Requests.LogEventRequest_SAVE_DATA()
                    .Set_DATA(Serializer.SerializeXMLToString(instance.saves))
                    .Send(data => callback(!data.HasErrors));
            });
    }

    // Takes the other worlds' progress back from the backend; the caller restores PROGRESS.
    public static void DownloadSaves(Action<bool> callback)
    {
        new GameSparks.Api.Requests.LogEventRequest_DOWNLOAD_SAVES()
            .Send(response =>
            {
                // On error, or a missing or empty DATA, the local saves stay as they are.
                string data = response.HasErrors ? null : response.ScriptData.GetString("DATA");
                if (!string.IsNullOrEmpty(data))
                {
                    instance.saves = Serializer.DeserializeXMLFromString<SerializableDictionary<string, LocalProgressXML>>(data);
                    // Adds worlds the downloaded data lacks and writes the result to
                    // SecurePlayerPrefs.
                    instance.AddMissingWorlds();
                }
                // Reports true for any error-free response, even one with no DATA.
                callback(!response.HasErrors);
            });
    }
}
