// Stand-in for the game's server (a game's server is not rebuilt): an HTTP listener that keeps one player's state in
// memory and answers each address of game.define.URL from the posted fields, in the plain XML that c_xmlLoad reads
// (one root element, a child element per key, a `row` element per row of a list, `command` for a server command).
// It sells from the game's own price tables (game.define.SHOP, StoreData) and opens the treasure boxes of
// Resources/Data/boxObj2.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using game.define;
using Newtonsoft.Json;

namespace GameServer
{
    public class Friend
    {
        public string uid;
        public string name;
        public int level;
        public int stars;
        // The coins a collect gives; a collect empties it.
        public int bonus;
    }

    public class Server
    {
        // The key a sign-in issues; a request that carries another one is told to reload.
        public string SignedKey = "stand-in-signed-key";
        // The newest client version; an older one is offered the update.
        public int LatestVersion = 115;

        public string Uid = "1000";
        public string Name = "Player";
        public int Level = 1;
        public int Stars;
        public int Jewels = 100;
        public int Coins = 3000;
        public int Lives;
        public int Keys;
        public int[] Items = { 3, 3, 3 };
        public readonly HashSet<int> Upgrades = new HashSet<int>();
        public readonly HashSet<string> OpenedBoxes = new HashSet<string>();
        public int FreeSpins = 1;
        // The Thanksgiving event runs for this many seconds after a sign-in (0: no event).
        public int ThanksEventSeconds = 86400;
        public int ThanksCount;
        public DateTime FreeKeyAt = DateTime.Now;
        // Halloween, Valentine's day, the jewel sale, the sync event (three plays) and St Patrick's day run for a day
        // after a sign-in; off, the sign-in says so (Halloween "n", no time left).
        public bool Events;
        public readonly List<Friend> Friends = new List<Friend>
        {
            new Friend { uid = "1001", name = "Ann", level = 9, stars = 24, bonus = 300 },
            new Friend { uid = "1002", name = "Ben", level = 5, stars = 12, bonus = 300 },
            new Friend { uid = "1003", name = "Cid", level = 3, stars = 6, bonus = 0 },
        };
        // The network's friends who don't play yet, to invite.
        public readonly List<string> Invitable = new List<string> { "2001", "2002", "2003" };
        // The mails waiting for the player, as a sign-in hands them: a life asked for, a life given, a key asked for, a
        // booster given.
        public readonly List<Dictionary<string, string>> Mails = new List<Dictionary<string, string>>
        {
            Mail("1001", "Ann", "request"), Mail("1002", "Ben", "normal"), Mail("1003", "Cid", "key"), Mail("1001", "Ann", "booster"),
        };
        // Each request's address and answer, as it is answered.
        public Action<string, string> Answered;
        // Every request, in order: its address and fields.
        public readonly List<(string path, Dictionary<string, string> fields)> Requests = new List<(string, Dictionary<string, string>)>();

        // The game's treasure boxes, by zone and box.
        static readonly Dictionary<int, Dictionary<int, Dictionary<string, string>>> Boxes =
            JsonConvert.DeserializeObject<Dictionary<int, Dictionary<int, Dictionary<string, string>>>>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "boxObj2.json")));

        readonly HttpListener listener = new HttpListener();

        // Listens at the base address (http://host:port/).
        public void Start(string baseUrl)
        {
            listener.Prefixes.Add(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop() => listener.Close();

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                    body = reader.ReadToEnd();
                var fields = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => pair.Split('=', 2))
                    .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "");
                var path = context.Request.Url.AbsolutePath.Trim('/');
                string answer;
                lock (this)
                {
                    Requests.Add((path, fields));
                    answer = Answer(path, fields);
                }
                Answered?.Invoke(path, answer);
                if (answer == null)
                {
                    context.Response.StatusCode = 404;
                    answer = "";
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        string Answer(string path, Dictionary<string, string> fields)
        {
            if (fields.TryGetValue("signed_key", out var key) && key != SignedKey)
                return Xml(("command", "reload_1"));
            switch (path)
            {
                case "version_check":
                    bool current = int.Parse(fields["userversion"]) >= LatestVersion;
                    return Xml(("update_check", current ? 1 : 0), ("force_update_check", 0), ("update_txt", "Version " + LatestVersion + " is out."));
                case "exchange":
                    Exchange(fields["target_item"], int.Parse(fields["target_id"]));
                    return Balance();
                case "buy_honey":
                    Jewels += Bought(fields);
                    return Xml(("jewel", Jewels), ("signed_key", SignedKey));
                case "buy_honey_nf":
                    return Xml(("jewel", Bought(fields)));
                case "daily_spin":
                    if (fields["spin_type"] == "1" && FreeSpins > 0)
                        FreeSpins--;
                    else if (Jewels >= SHOP.DAILY_COIN_CARD_PRICE)
                        Jewels -= SHOP.DAILY_COIN_CARD_PRICE;
                    else
                        return Balance();
                    int spun = 100 * int.Parse(fields["card_idx"]);
                    Coins += spun;
                    return Balance(("add_coin", spun));
                case "thanksgiving_box":
                    ThanksCount++;
                    Coins += fields["type"] == "special" ? 2000 : 500;
                    return Xml(("coin", Coins), ("jewel", Jewels), ("state", 1), ("total_count", ThanksCount));
                case "thanksgiving_coin_card":
                    int card = 100 * ThanksCount;
                    Coins += card;
                    return Xml(("add_coin", card));
                case "open_tbox":
                    OpenBox(fields["kid"]);
                    return Xml(("coin", Coins), ("signed_key", SignedKey));
                case "collect_friend_bonus":
                    var friend = Friends.FirstOrDefault(f => f.uid == fields["target_uid"]);
                    int bonus = friend?.bonus ?? 0;
                    if (friend != null)
                        friend.bonus = 0;
                    Coins += bonus;
                    return Xml(("add_coin", bonus));
                case "check_free_key":
                    bool due = DateTime.Now >= FreeKeyAt;
                    if (due)
                    {
                        Keys++;
                        FreeKeyAt = DateTime.Now.AddDays(1);
                    }
                    return Xml(("free_key", due ? 1 : 0));
                case "key_send2":
                case "send_gift":
                case "key_request":
                case "booster_send":
                case "invite":
                    return Xml(("signed_key", SignedKey));
                case "friends_list":
                    // What a sign-in hands the client: the key, the player, the events, the ranking's rows (the player's too),
                    // St Patrick's day, the friends to invite and the mails.
                    var rows = Friends.Select(f => (f.level, Row(f.uid, f.name, 0, 0, f.level, f.stars, f.bonus > 0)))
                        .Append((Level, Row(Uid, Name, Coins, Jewels, Level, Stars, false)))
                        .OrderByDescending(row => row.Item1).Select(row => row.Item2);
                    var player = Xml(("signed_key", SignedKey), ("uid", Uid), ("dailyspin", FreeSpins), ("days", 1), ("dailyspin_leftTime", 0),
                        ("event_thanksgiving", ThanksEventSeconds), ("event_thanksgiving_finish", ThanksEventSeconds),
                        ("event_thanksgiving_userinfo", ThanksCount), ("event_thanksgiving_normal_gacha_cnt", 0),
                        ("event_thanksgiving_normal_special_cnt", 0), ("event_halloween", Events ? "y" : "n"),
                        ("EVENT_VALENTINEDAY", EventSeconds), ("EVENT_JEWEL_SALE", EventSeconds), ("EVENT_GAMESYNC_LEFT_TIME", EventSeconds),
                        ("EVENT_GAMESYNC_LEFT_PLAY_COUNT", Events ? 3 : 0));
                    var patrick = Element("std_event", ("eventTime", EventSeconds), ("now_card_count_3", 0), ("now_card_count_4", 0), ("isSkin", 0));
                    var invites = Invitable.Select(uid => Element("invite", ("uid", uid)));
                    var mails = Mails.Select(mail => Element("mail", mail.Select(v => (v.Key, (object)v.Value)).Prepend(("recvuid", Uid)).ToArray()));
                    return player.Replace("</result>", string.Concat(rows) + patrick + string.Concat(invites) + string.Concat(mails) + "</result>");
                default:
                    return null;
            }
        }

        int EventSeconds => Events ? 86400 : 0;

        static Dictionary<string, string> Mail(string uid, string name, string type) => new Dictionary<string, string>
        {
            { "senduid", uid }, { "type", type }, { "fb_name", name }, { "fb_fname", name }, { "fb_imgsrc", "" },
        };

        static string Row(string uid, string name, int coin, int jewel, int level, int star, bool collectable) =>
            Element("row", new (string, object)[]
            {
                ("uid", uid), ("fb_fname", name), ("fb_name", name), ("fb_imgsrc", ""), ("coin", coin), ("jewel", jewel),
                ("game_level", level), ("level_zone", 1), ("life", 5), ("max_life", 5), ("star_point", star),
                ("waiting", collectable ? 0 : 14400), ("sendable", collectable ? 1 : 0),
            });

        // Jewels for coins, a life pack (the lives filled), an upgrade or an in-game item (three held, as a guest's buy
        // gives), at the game's prices.
        void Exchange(string item, int id)
        {
            var (ids, prices) = item switch
            {
                "coin" => (SHOP.COINSTORE_IID, SHOP.COINSTORE_PRICE),
                "life" => (SHOP.LIFESTORE_UPDATE_IID, SHOP.LIFESTORE_UPDATE_PRICE),
                "ingame_item" => (SHOP.INGAME_ITEM_IID, SHOP.INGAME_ITEM_PRICE),
                _ => (SHOP.PETESSTORE_IID, SHOP.PETESSTORE_PRICE),
            };
            int index = Array.IndexOf(ids, id);
            if (index < 0 || Jewels < prices[index])
                return;
            Jewels -= prices[index];
            if (item == "coin")
                Coins += SHOP.COINSTORE_VALUE[index];
            else if (item == "life")
                Lives = GAME_STATE.LIFE_MAX;
            else if (item == "ingame_item")
                Items[index] = 3;
            else
                Upgrades.Add(id);
        }

        // The jewels of the pack a receipt names (a jewel_N product gives N).
        static int Bought(Dictionary<string, string> fields)
        {
            var receipt = fields.TryGetValue("signed_data", out var data) ? data : fields.GetValueOrDefault("receipt", "");
            var product = Regex.Match(receipt, "\"productId\"\\s*:\\s*\"([^\"]+)\"").Groups[1].Value;
            var store = StoreData.Datas.FirstOrDefault(d => d.id == product || d.google == product || d.amazon == product);
            return store != null && store.id.StartsWith("jewel_") ? int.Parse(store.id.Substring("jewel_".Length)) : 0;
        }

        // A treasure box, once: a key (type 1) or its coins.
        void OpenBox(string kid)
        {
            if (!OpenedBoxes.Add(kid))
                return;
            var box = Boxes.Values.SelectMany(zone => zone.Values).FirstOrDefault(b => b["kid"] == kid);
            if (box == null)
                return;
            if (box["type"] == "1")
                Keys++;
            else
                Coins += int.Parse(box["amount"]);
        }

        string Balance(params (string, object)[] more) =>
            Xml(new (string, object)[] { ("jewel", Jewels), ("coin", Coins), ("life", Lives), ("hammer", Items[0]), ("wand", Items[1]), ("magnet", Items[2]), ("signed_key", SignedKey) }.Concat(more).ToArray());

        static string Xml(params (string name, object value)[] values) => Element("result", values);

        // An element with a child element per value.
        static string Element(string name, params (string name, object value)[] values) =>
            "<" + name + ">" + string.Concat(values.Select(v => "<" + v.name + ">" + SecurityElement.Escape(v.value.ToString()) + "</" + v.name + ">")) + "</" + name + ">";
    }
}
