using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using game.define;

/// <summary>
/// Level and treasure-box tables, keyed by zero-based index. DataLoader fills them at start.
/// The server's answers are plain XML: one root element, a child element per key, and a command element when
/// the server sends a command.
/// </summary>
public static class c_xmlLoad
{
    public static Dictionary<int, Dictionary<string, string>> gameInfoObj;
    public static Dictionary<int, Dictionary<string, string>> tBoxObj;
    public static Dictionary<int, Dictionary<int, Dictionary<string, string>>> tBoxObj2;

    // What a sign-in leaves: the account, the friends' ranking rows, the mail, the events, the ranks per stage
    // (stage index to its rows), the key senders per zone and the friends who can be invited.
    public static Dictionary<string, string> obj = new Dictionary<string, string>();
    public static List<Dictionary<string, string>> obj2 = new List<Dictionary<string, string>>();
    public static List<Dictionary<string, string>> obj3 = new List<Dictionary<string, string>>();
    public static Dictionary<string, string> eventObj = new Dictionary<string, string>();
    public static Dictionary<string, string> STDObj = new Dictionary<string, string>();
    public static Dictionary<int, List<Dictionary<string, string>>> rankInfoObj = new Dictionary<int, List<Dictionary<string, string>>>();
    public static List<List<Dictionary<string, string>>> keySenderObj = new List<List<Dictionary<string, string>>>();
    public static List<Dictionary<string, string>> inviteObj = new List<Dictionary<string, string>>();

    public static int GetGameInfoCount()
    {
        return gameInfoObj == null ? 0 : gameInfoObj.Count;
    }

    // The root's child elements with no children of their own, by name.
    static Dictionary<string, string> getXML(string xml)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (XElement e in XDocument.Parse(xml).Root.Elements().Where(e => !e.HasElements))
        {
            values[e.Name.LocalName] = e.Value;
        }
        return values;
    }

    static int getInt(Dictionary<string, string> values, string key)
    {
        string value;
        return values.TryGetValue(key, out value) ? int.Parse(value) : 0;
    }

    // The server's command (str_ca_Command), or null when it sent none.
    public static string getCommandXML(string xml)
    {
        string command;
        GLOBAL_SM.str_ca_Command = getXML(xml).TryGetValue("command", out command) ? command : null;
        return GLOBAL_SM.str_ca_Command;
    }

    // A new signed key replaces the one the next request sends.
    public static string getSignedXML(string xml)
    {
        string key;
        if (getXML(xml).TryGetValue("signed_key", out key))
        {
            GLOBAL_SM.NETWORK_KEY_OR = key;
        }
        return GLOBAL_SM.NETWORK_KEY_OR;
    }

    // Jewels, coins and lives after an exchange.
    public static int[] getExchangeXML(string xml)
    {
        Dictionary<string, string> values = getXML(xml);
        return new int[] { getInt(values, "jewel"), getInt(values, "coin"), getInt(values, "life") };
    }

    // The jewels a purchase gave.
    public static int[] getExchangeXML2(string xml)
    {
        Dictionary<string, string> values = getXML(xml);
        return new int[] { getInt(values, "jewel"), getInt(values, "coin") };
    }

    // Hammers, wands and magnets held.
    public static int[] getInGameItemXML(string xml)
    {
        Dictionary<string, string> values = getXML(xml);
        return new int[] { getInt(values, "hammer"), getInt(values, "wand"), getInt(values, "magnet") };
    }

    // The coins held after a collect.
    public static int getCollectCoin(string xml)
    {
        return getInt(getXML(xml), "coin");
    }

    // The coins a collect added.
    public static int getCollectCoin2(string xml)
    {
        return getInt(getXML(xml), "add_coin");
    }

    public static bool freeKeyXML(string xml)
    {
        string value;
        return getXML(xml).TryGetValue("free_key", out value) && (value == "1" || value == "true");
    }

    // Coins, jewels (kept masked), the box state and the boxes opened.
    public static void getThanksXML(string xml)
    {
        Dictionary<string, string> values = getXML(xml);
        GLOBAL_SM.coinCnt = getInt(values, "coin");
        GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(getInt(values, "jewel"));
        GLOBAL_SM.Thanks_State = getInt(values, "state");
        GLOBAL_SM.Thanks_Total_Count = getInt(values, "total_count");
    }

    // The coins the coin card gave.
    public static int getThanksCoinCard(string xml)
    {
        return getInt(getXML(xml), "add_coin");
    }

    public static void getVersionCheckXML(string xml)
    {
        Dictionary<string, string> values = getXML(xml);
        GLOBAL_SM.Version_Update_Check = getInt(values, "update_check");
        GLOBAL_SM.Version_Force_Update_Check = getInt(values, "force_update_check");
        string text;
        GLOBAL_SM.Version_Update_txt = values.TryGetValue("update_txt", out text) ? text : null;
    }
}
