using System.Collections.Generic;

/// <summary>
/// Level and treasure-box tables, keyed by zero-based index. DataLoader fills them at start.
/// </summary>
public static class c_xmlLoad
{
    public static Dictionary<int, Dictionary<string, string>> gameInfoObj;
    public static Dictionary<int, Dictionary<string, string>> tBoxObj;
    public static Dictionary<int, Dictionary<int, Dictionary<string, string>>> tBoxObj2;

    public static int GetGameInfoCount()
    {
        return gameInfoObj == null ? 0 : gameInfoObj.Count;
    }
}
