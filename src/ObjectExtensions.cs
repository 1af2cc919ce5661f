/*
 * Extension methods on any object.
 */
public static class ObjectExtensions
{
    public static string ToStringSafe(this object obj)
    {
        return obj == null ? "null" : obj.ToString();
    }
}
