/*
 * Extension methods on arrays.
 */
public static class ArrayExtensions
{
    public static string ToStringArray<T>(this T[] array, string separator)
    {
        return string.Join(separator, array);
    }
}
