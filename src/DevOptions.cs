/*
 * Developer options; currentLevelsSet picks the level set in debug builds (Devel: server's devel
 * set, Release: bundled levels).
 */
public class DevOptions
{
    public enum LevelsSet
    {
        Default,
        Devel,
        Release
    }

    private static DevOptions instance;

    public static LevelsSet currentLevelsSet = LevelsSet.Default;

    public static void CreateInstance()
    {
        if (instance == null)
        {
            instance = new DevOptions();
        }
    }
}
