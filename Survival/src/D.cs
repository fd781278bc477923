using UnityEngine;

/// <summary>
/// Short-hand logger; Log joins its values with spaces.
/// </summary>
public static class D
{
    public static void Log(params object[] values)
    {
        Debug.Log(string.Join(" ", values));
    }

    public static void Plain(string text)
    {
        Debug.Log(text);
    }
}
