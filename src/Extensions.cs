/// <summary>
/// Adds a string extension that returns the string itself, or an empty string when it is null.
/// </summary>
public static class Extensions
{
    public static string safe(this string str)
    {
        if (str != null)
        {
            return str;
        }
        else
        {
            return string.Empty;
        }
    }
}
