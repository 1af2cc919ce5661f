/*
 * Serves level data and world metadata, preferring a level pack downloaded into persistent storage
 * over the levels bundled in Resources. Init must run first: it sets the download folder, reads
 * the level config and the additional-worlds collection, then checks the server for a different
 * pack version and unpacks it on a worker thread. GetLevel and the prefab getters resolve paths
 * against the current world, falling back to bundled or default-world assets. The remaining
 * helpers search or index the additional-worlds lists by id.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Object = UnityEngine.Object;

class LevelsManager
{
    public static LevelsConfig LevelConf { get; private set; }
    public static AdditionalWorldsCollection AdditionalWorldsCollection { get; private set; }
    public static string OnlineLevelsFolder { get; set; }
    /// <summary>
    /// Held while an archive is extracted and while a downloaded level file is read, so a read
    /// never overlaps the worker thread's writes.
    /// </summary>
    private static readonly object levelsLock = new object();

    #region Constant

    public const string URL_CheckLevels = "http://img.levelhost.example/Levels/CheckLevels.php?CompatLevel={0}";
    public const string URL_GetLevels = "http://img.levelhost.example/Levels/data/{0}/{1}.zip";

    public const string PKey_LevelsVersion = "PKey_LevelsVersion";

    public const string DefaultWorldId = "Egypt";
    public const string World_Xmas2015Id = "Xmas";

    public const string OnlineLevelsDirectory = "OnlineLevels";
    public const string LevelsConfFileName = "LevelsConf";

    public const string AdditionalWorldsXmlPath = "XML/AdditionalWorlds";
	#endregion

    #region Dev
    private const string develParameter = "&devel=1";
    #endregion

    /// <summary>
    /// OnlineLevelsFolder must be set and created before GetLevelsConfig reads from it. A worlds
    /// XML that fails to load is logged and replaced with an empty collection, so the lists exist
    /// but hold nothing.
    /// </summary>
    public static IEnumerator Init()
    {
        OnlineLevelsFolder = Path.Combine(Application.persistentDataPath, OnlineLevelsDirectory);

        if (!Directory.Exists(OnlineLevelsFolder))
        {
            Directory.CreateDirectory(OnlineLevelsFolder);
        }

        LevelConf = GetLevelsConfig();
        AdditionalWorldsCollection = Serializer.DeserializeResourceLoadXML<AdditionalWorldsCollection>(AdditionalWorldsXmlPath);
        if(AdditionalWorldsCollection == null)
        {
            Debug.LogError("AdditionalWorldsCollection == null.");
            AdditionalWorldsCollection = new AdditionalWorldsCollection();
        }

        AppManager.Instance.saveManager.Init();

        yield return AppManager.Instance.StartCoroutine(TryDownloadNewVersion());
    }

    /// <summary>
    /// Downloads the server's pack whenever its version differs from the current one in either
    /// direction, not only when it is newer.
    /// </summary>
    public static IEnumerator TryDownloadNewVersion()
    {
        int current_version = LevelConf.CurrentVersion;
        int levels_compatibility_id = LevelConf.ComatibilityId;
        int server_version = -1;

        string url = string.Format(URL_CheckLevels, levels_compatibility_id);

        // Only the version check gets the dev parameter; the archive download URL never does.
        if (Debug.isDebugBuild || Application.isEditor)
        {
            if (DevOptions.currentLevelsSet == DevOptions.LevelsSet.Devel)
            {
                url += develParameter;
            }
        }

        var w = new WWW(url);

        yield return w;

        if (string.IsNullOrEmpty(w.error))
        {
            // A body that is not an integer leaves result false and is handled like an unchanged
            // version.
            bool result = int.TryParse(w.text, out server_version);

            if (result && current_version != server_version)
            {
                Debug.Log("New levels version exists.");

                var w2 = new WWW(string.Format(URL_GetLevels, levels_compatibility_id, server_version));

                yield return w2;

                if (string.IsNullOrEmpty(w2.error))
                {
                    Debug.Log("New levels downloading unzip in another thread.");
                    // CurrentVersion changes only after a successful unpack, so a failed unpack
                    // keeps the old version and the next check downloads again.
                    var t =
                        new Thread(
                            bytes => { if (UnpackLevelsLogic(bytes)) LevelConf.CurrentVersion = server_version; });
                    // Hands the thread a new array holding just the first bytesDownloaded bytes.
                    t.Start(w2.bytes.Take(w2.bytesDownloaded).ToArray());
                }
                else
                {
                    Debug.LogWarning(string.Format("Can't download levels lcID : {0}; server versions : {1} ; error  : {2}",
                        levels_compatibility_id, server_version, w2.error));
                }
            }
            else
            {
                Debug.Log("New levels version doesn't exists.");
            }
        }
        else
        {
            Debug.LogWarning("Can't check levels : " + w.error);
        }
    }

    /// <summary>
    /// Returns true only if every entry passes the folder check and extraction finishes without an
    /// exception. Exceptions go to both the Unity log and the debug console and yield false.
    /// </summary>
    private static bool UnpackLevelsLogic(object zipBytes)
    {
        using (var zipMemoryStream = new MemoryStream(zipBytes as byte[]))
        {
            try
            {
                if (!EntriesStayInFolder(zipMemoryStream, OnlineLevelsFolder))
                {
                    Debug.LogWarning("Levels archive contains entries outside the levels folder.");
                    return false;
                }

                var fastZip = new FastZip();

                lock (levelsLock)
                    fastZip.ExtractZip(zipMemoryStream,
                        OnlineLevelsFolder, FastZip.Overwrite.Always, null, string.Empty, null, false, false);

                // Downloaded levels become active only after a complete extraction.
                LevelConf.UseLevelsFromResources = false;

                Debug.Log("Extract new levels completed.");
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                DebugConsole.LogError(e);
                return false;
            }
        }
    }

    /// <summary>
    /// Checks every entry before anything is written. basePath ends with a separator and each
    /// target gets one appended, so an entry naming the folder itself passes. Entries such as
    /// "../x" or "../OnlineLevels2/x" fail the prefix test.
    /// </summary>
    private static bool EntriesStayInFolder(Stream zipStream, string folder)
    {
        string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        var zipFile = new ZipFile(zipStream);
        // Keeps Close from closing the memory stream, which FastZip reads next.
        zipFile.IsStreamOwner = false;
        try
        {
            foreach (ZipEntry entry in zipFile)
            {
                string target = Path.GetFullPath(Path.Combine(basePath, entry.Name));
                if (!(target + Path.DirectorySeparatorChar).StartsWith(basePath, StringComparison.Ordinal))
                    return false;
            }
        }
        finally
        {
            zipFile.Close();
        }
        // Rewinds so extraction starts at the beginning of the archive.
        zipStream.Position = 0;
        return true;
    }

    /// <summary>
    /// Uses the downloaded config only when its compatibility id matches the bundled one.
    /// Otherwise, or when no downloaded config exists, the bundled config is returned with bundled
    /// levels selected. Example: a downloaded id of 3 against a bundled id of 4 gives the bundled
    /// config.
    /// </summary>
    private static LevelsConfig GetLevelsConfig()
    {
        string levels_conf_path = Path.Combine(OnlineLevelsFolder, LevelsConfFileName + ".xml");

        if (File.Exists(levels_conf_path))
        {
            var onlineLevelsConfig = Serializer.DeserializeXMLFromString<LevelsConfig>(File.ReadAllText(levels_conf_path));
            var info = Serializer.DeserializeResourceLoadXML<LevelsConfig>("XML/Levels/" + LevelsConfFileName);

            if (info.ComatibilityId != onlineLevelsConfig.ComatibilityId)
            {
                info.UseLevelsFromResources = true;
                return info;
            }

            onlineLevelsConfig.UseLevelsFromResources = false;

            return onlineLevelsConfig;
        }
        else
        {
            var info = Serializer.DeserializeResourceLoadXML<LevelsConfig>("XML/Levels/" + LevelsConfFileName);

            info.UseLevelsFromResources = true;

            return info;
        }
    }

    /// <summary>
    /// "Default" and an empty world id both mean the top-level folder. Example: ("12", "Jungle")
    /// reads OnlineLevels/Jungle/12.xml when downloaded levels are active and the file exists, and
    /// XML/Levels/Jungle/12 from Resources otherwise.
    /// </summary>
    public static LevelDataXML GetLevel(string levelId, string worldId = "Default")
    {
        if (worldId == "Default")
            worldId = string.Empty;

        string relative_online_path = string.IsNullOrEmpty(worldId) ? levelId : Path.Combine(worldId, levelId);
        string absolute_online_path = Path.Combine(OnlineLevelsFolder, relative_online_path).Replace("\\", "/");

        if (!LevelConf.UseLevelsFromResources && File.Exists(absolute_online_path + ".xml"))
        {
            lock (levelsLock)
                return Serializer.DeserializeXMLFromString<LevelDataXML>(File.ReadAllText(absolute_online_path + ".xml"));
        }
        else
        {
            string resources_path = "XML/Levels/" + relative_online_path;
            return Serializer.DeserializeResourceLoadXML<LevelDataXML>(resources_path.Replace("\\", "/"));
        }
    }

    public static string GetLevelPackId()
    {
        // Example: compatibility 2 and version 15 give "002.015".
        return string.Format("{0:D3}.{1:D3}", LevelConf.ComatibilityId, LevelConf.CurrentVersion);
    }

    /// <summary>
    /// Matches WorldId ignoring case and returns null when no world matches. A null worldId throws.
    /// </summary>
    public static AdditionalWorld GetWorldInfo(string worldId)
    {
        worldId = worldId.ToLower();
        return AdditionalWorldsCollection.AdditionalWorlds.FirstOrDefault(s => s.WorldId.ToLower() == worldId);
    }
    public static SpecialLevel GetSpecialLevel(string id)
    {
        return AdditionalWorldsCollection.SpecialLevels.FirstOrDefault(s => s.Id == id);
    }
    /// <summary>
    /// True only when the special level exists, its publisher filter admits this build, and the
    /// current time lies strictly inside its event window.
    /// </summary>
    public static bool IsValidSpecialLevel(string id)
    {
        string publisher = en_Publisher.LORLEZA.ToString().ToLower();
        var specialLevel = GetSpecialLevel(id);

        if (specialLevel != null)
        {
            DateTime eventStart = AppManager.UnixTimeStampToDateTime(specialLevel.EventStart);
            DateTime eventEnd = AppManager.UnixTimeStampToDateTime(specialLevel.EventEnd);
            if (string.IsNullOrEmpty(specialLevel.Publishers) || specialLevel.Publishers.ToLower().Contains(publisher))
            {
                if (eventEnd > DateTime.Now && DateTime.Now > eventStart)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #region GameElements
    public static GameObject GetLevelItemPrefab(GameElementsItemXml item)
    {
        return GetLevelElement(item.Path);
    }

    public static GameObject GetLevelItemPrefab(en_ItemsTypes itemType)
    {
        GameElementsItemXml item = ProgressManager.Instance.GameElementsXml.ReturnItem(itemType);

        return GetLevelItemPrefab(item);
    }

    /// <summary>
    /// Default-world levels cycle through four backgrounds, five levels each, in every block of 20.
    /// Example: Id 27 gives (26 % 20) / 5 = 1, so w01. Other worlds always use w00, and
    /// GetLevelElement fills the {0}.
    /// </summary>
    public static GameObject GetLevelBackgroundPrefab(LocalProgressLevelXML level)
    {
        int level_id = Math.Abs(level.Id - 1);

        if (string.IsNullOrEmpty(level.WorldId) || level.WorldId.Equals(DefaultWorldId, StringComparison.OrdinalIgnoreCase))
        {
            string bgName = "w0" + ((level_id % 20) / 5).ToString();
            return GetLevelElement("Prefabs/Levels/{0}/" + bgName);
        }
        else
        {
            return GetLevelElement("Prefabs/Levels/{0}/w00");
        }


    }

    internal static GameObject GetLevelEffectPrefab(string specialEffectName)
    {
        return GetLevelElement("Prefabs/Specials/{0}/" + specialEffectName);
    }

    public static GameObject GetLevelBoardElementPrefab(string fieldId, bool isEpic)
    {
        if (isEpic)
        {
            return GetLevelElement("Prefabs/Board/Epic/" + fieldId);
        }
        else
        {
            return GetLevelElement("Prefabs/Board/Common/" + fieldId);
        }

    }

    /// <summary>
    /// For the default world the folder comes from the current level, with 20 levels per folder.
    /// Example: level 27 gives (26 / 20) + 1 = 2, so World_2. A prefab missing there is retried
    /// under the default world id, and null is returned if that is missing too.
    /// </summary>
    private static GameObject GetLevelElement(string pathFormat)
    {
        string worldName = ProgressManager.Instance.CurrentWorldId;
        LocalProgressLevelXML level = ProgressManager.Instance.CurrentLevel;
        if (string.IsNullOrEmpty(worldName) || worldName.Equals(DefaultWorldId, StringComparison.OrdinalIgnoreCase))
        {
            worldName = "World_" + (((level.Id - 1) / 20) + 1).ToString();
        }

        GameObject prefab = ResourcesLoader.Load<GameObject>(string.Format(pathFormat, worldName));

        if (!prefab)
        {
            prefab = ResourcesLoader.Load<GameObject>(string.Format(pathFormat, DefaultWorldId));
        }


        return prefab;
    }
    #endregion

    /// <summary>
    /// Any id other than "Default" must exist in the collection, because the lookup result is
    /// dereferenced directly.
    /// </summary>
    public static string GetSceneName(string worldId)
    {
        if (worldId == "Default")
            return "WorldMapScene";

        return GetWorldInfo(worldId).SceneName;
    }

    /// <summary>
    /// Uses a case-sensitive search. With worlds A, B, C: A gives B, and C, the last world, gives
    /// itself. An unknown id gives -1 + 1 = 0, the first world.
    /// </summary>
    public static string GetNextWorld(string current)
    {
        int currentWorldIndex = AdditionalWorldsCollection.AdditionalWorlds.FindIndex(w => w.WorldId == current);
        int nextWorldIndex = Mathf.Min(currentWorldIndex + 1, AdditionalWorldsCollection.AdditionalWorlds.Count - 1);

        return AdditionalWorldsCollection.AdditionalWorlds[nextWorldIndex].WorldId;
    }

    /// <summary>
    /// Adds the LevelsCount of every earlier world. Example: counts of 20 and 25, then level 5 of
    /// the third world gives 50. The first world or an unknown id returns levelNumber unchanged.
    /// </summary>
    public static int GetLevelOrderNumber(string worldId, int levelNumber)
    {
        int totalLevelNumber = levelNumber;
        int worldIndex = AdditionalWorldsCollection.AdditionalWorlds.FindIndex(w => w.WorldId == worldId);

        if (worldIndex > 0)
        {
            for (int i = 0; i < worldIndex; i++)
            {
                totalLevelNumber += AdditionalWorldsCollection.AdditionalWorlds[i].LevelsCount;
            }
        }

        return totalLevelNumber;
    }

	/// <summary>
	/// Returns the first world in list order whose publisher filter admits this build and whose
	/// window contains the current time, or null if none does.
	/// </summary>
	public static AdditionalWorld GetActualEvent()
	{
        string publisher = en_Publisher.LORLEZA.ToString().ToLower();

        foreach (AdditionalWorld world in AdditionalWorldsCollection.AdditionalWorlds)
        {
            DateTime eventStart = AppManager.UnixTimeStampToDateTime(world.EventStart);
            DateTime eventEnd = AppManager.UnixTimeStampToDateTime(world.EventEnd);
            if (string.IsNullOrEmpty(world.Publishers) || world.Publishers.ToLower().Contains(publisher))
            {
                if (eventEnd > DateTime.Now && DateTime.Now > eventStart)
                {
                    return GetWorldInfo(world.WorldId);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Reports the event achievement once. Unknown worlds, worlds without one, and achievements
    /// already unlocked are ignored.
    /// </summary>
    public static void WorldLastLevelWon(string worldId)
    {
        var worldInfo = GetWorldInfo(worldId);

        if (worldInfo != null && !string.IsNullOrEmpty(worldInfo.EventAchievementId)
            && !AchievementsManager.Instance.IsUnlocked(worldInfo.EventAchievementId))
        {
            AchievementsManager.Instance.ReportAchievement(worldInfo.EventAchievementId);
        }
    }

    /// <summary>
    /// Maps the old flat Ids 1 to 100 into five worlds of 20. The level index comes from array
    /// position i, so Levels must be in Id order. Example: Levels[45] with Id 46 goes to Tibet at
    /// index 5.
    /// </summary>
    public static void OverrideProgressToNewSystem(LocalProgressXML progress)
    {
        for (int i = 0; i < progress.Levels.Length; i++)
        {
            LocalProgressLevelXML oldProgressLvl = progress.Levels[i];

            if (oldProgressLvl.State > 0)
            {
                string worldId = DefaultWorldId;
                int levelIndex = 0;
                // An Id outside 1 to 100 keeps the default world and index 0.
                if (oldProgressLvl.Id >= 1 && oldProgressLvl.Id <= 20)
                {
                    worldId = DefaultWorldId;
                    levelIndex = i;
                }
                else if (oldProgressLvl.Id >= 21 && oldProgressLvl.Id <= 40)
                {
                    worldId = "Jungle";
                    levelIndex = i - 20;
                }
                else if (oldProgressLvl.Id >= 41 && oldProgressLvl.Id <= 60)
                {
                    worldId = "Tibet";
                    levelIndex = i - 40;
                }
                else if (oldProgressLvl.Id >= 61 && oldProgressLvl.Id <= 80)
                {
                    worldId = "Piratebay";
                    levelIndex = i - 60;
                }
                else if (oldProgressLvl.Id >= 81 && oldProgressLvl.Id <= 100)
                {
                    worldId = "Atlantis";
                    levelIndex = i - 80;
                }

                LocalProgressLevelXML newProgressLvl = SaveManager.GetLevelProgress(worldId, levelIndex);
                // The old entry wins only if it is at least as good in state, stars and points
                // together.
                if (oldProgressLvl.State >= newProgressLvl.State && oldProgressLvl.Stars >= newProgressLvl.Stars && oldProgressLvl.Points >= newProgressLvl.Points)
                {
                    SaveManager.UpdateLevel(worldId, levelIndex, oldProgressLvl);
                }
            }
        }
    }
}
