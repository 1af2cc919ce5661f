// Stand-in for the GameSparks backend: each player a JSON file in one folder, answering the requests that src sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GameSparks.Core
{
    internal static class Backend
    {
        const string UserKey = "GameSparks.UserId";
        const string DeviceKey = "GameSparks.DeviceId";
        static readonly string[] notStored = { "@class", "eventKey", "challengeInstanceId", "TRANSACTIONS" };

        // Event handlers by event key: (player, request, scriptData) => error code, or null on success.
        static readonly Dictionary<string, Func<Dictionary<string, object>, GSData, Dictionary<string, object>, string>> events =
            new Dictionary<string, Func<Dictionary<string, object>, GSData, Dictionary<string, object>, string>>
        {
            { "SAVE_PROGRESS", (p, r, s) => Store(p, "saves", r) },
            { "SAVE_DATA", (p, r, s) => Store(p, "saves", r) },
            { "SAVE_GIFTS", (p, r, s) => Store(p, "saves", r) },
            { "SAVE_AVATARS", (p, r, s) => Store(p, "saves", r) },
            { "SAVE_DAILYREWARDS", (p, r, s) => Store(p, "saves", r) },
            { "DOWNLOAD_SAVES", (p, r, s) => Read(p, "saves", s) },
            { "GET_SAVE", (p, r, s) => Read(p, "saves", s) },
            { "GET_WORLD_PROGRESS", (p, r, s) => Read(p, "saves", s) },
            { "GET_MONEY", (p, r, s) => Read(p, "money", s) },
            { "CHECK_TRANSACTIONS", (p, r, s) =>
                {
                    bool ok = Log(p, r);
                    s["OK"] = ok ? "true" : "false";
                    return ok ? Store(p, "money", r) : null;
                } },
            { "SET_TRANSACTION", (p, r, s) => Log(p, r) ? null : "UNVERIFIED_PURCHASE" },
            { "SYNC_TIME", (p, r, s) =>
                {
                    if (r.GetString("PARAMETER") == "SET")
                        p["syncTime"] = Now;
                    if (p.ContainsKey("syncTime"))
                        s["time"] = p["syncTime"];
                    return null;
                } },
            { "CHECK_TIME", (p, r, s) =>
                {
                    long? sent = new GSData(p).GetLong("movesTime");
                    s["answer"] = sent == null || DateTimeOffset.FromUnixTimeMilliseconds(sent.Value).UtcDateTime.Date != DateTime.UtcNow.Date ? "true" : "false";
                    return null;
                } },
            { "SET_TIME", (p, r, s) => { p["movesTime"] = Now; return null; } },
            { "GET_CREATED", (p, r, s) => { s["created"] = p["created"]; return null; } },
            { "GET_LAST_PAYMENT", (p, r, s) =>
                {
                    Dictionary<string, object> paid = List(new GSData(p), "transactions").OfType<Dictionary<string, object>>()
                        .LastOrDefault(t => (t.GetValueOrDefault("type") as string ?? "").Contains("coinspack"));
                    s["answer"] = paid != null ? paid.GetValueOrDefault("time") : "NODATA";
                    return null;
                } },
            { "SET_PLAYER_SEGMENT", (p, r, s) => Store(p, "profile", r) },
            { "SET_PLAYER_LANGUAGE", (p, r, s) => Store(p, "profile", r) },
            { "UPDATE_SCORES", (p, r, s) => Store(p, "scores", r) },
            { "SEND_PUSH", (p, r, s) => null },
            { "SEND_PROMOCODE", (p, r, s) => { s["answer"] = "INCORRECT"; return null; } },
        };

        static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        }

        // GAME_BACKEND_DIR, else GAME_DATA_DIR/backend, else ./gamedata/backend.
        static string Dir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_BACKEND_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dir = Path.Combine(string.IsNullOrEmpty(data) ? "gamedata" : data, "backend");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        // The signed-in player of this install, kept in PlayerPrefs like a session.
        internal static string UserId
        {
            get
            {
                string id = PlayerPrefs.GetString(UserKey);
                return !string.IsNullOrEmpty(id) && File.Exists(PlayerFile(id)) ? id : null;
            }
        }

        static string DeviceId
        {
            get
            {
                if (!PlayerPrefs.HasKey(DeviceKey))
                    PlayerPrefs.SetString(DeviceKey, Guid.NewGuid().ToString("N"));
                return PlayerPrefs.GetString(DeviceKey);
            }
        }

        internal static GSObject Handle(string json)
        {
            GSData request = new GSData((IDictionary<string, object>)GSJson.From(json));
            string type = request.GetString("@class");
            Debug.Log("GameSparks: " + type + " " + request.GetString("eventKey"));
            Dictionary<string, object> answer = new Dictionary<string, object> { { "@class", type.Replace("Request", "Response") } };
            Dictionary<string, object> player = UserId == null ? null : Load(PlayerFile(UserId));
            string error = null, errorField = "authentication";
            // The SDK's request carries the deviceId and OS that the client sets. This stub
            // ignores them and always uses one random id kept in PlayerPrefs for the install.
            if (type == ".DeviceAuthenticationRequest")
            {
                player = SignIn(Find("deviceId", DeviceId) ?? Create("deviceId", DeviceId));
            }
            else if (type == ".FacebookConnectRequest")
            {
                string facebookId = request.GetString("accessToken");
                Dictionary<string, object> owner = Find("facebookId", facebookId);
                // A real GameSparks server checks the access token with Facebook to find the user.
                // This stub uses the accessToken string itself as the Facebook id. It also never
                // links an unknown Facebook account to the signed-in player, as the real server
                // does; it signs in a new player instead, or answers NOT_FOUND when errorOnSwitch
                // is set.
                if (owner == null || player == null || !owner["userId"].Equals(player["userId"]))
                {
                    if (request.GetBoolean("errorOnSwitch") == true)
                        error = owner != null ? "ACCOUNT_SWITCH" : "NOT_FOUND";
                    else
                        player = SignIn(owner ?? Create("facebookId", facebookId));
                }
            }
            else if (player == null)
            {
                error = "NOTAUTHORIZED";
            }
            else if (type != ".AccountDetailsRequest")
            {
                Dictionary<string, object> scriptData = new Dictionary<string, object>();
                Func<Dictionary<string, object>, GSData, Dictionary<string, object>, string> handler;
                errorField = "eventKey";
                // On GameSparks, an event key runs the game's own cloud code. Here only the keys
                // in the events table are handled, and any other key answers NOT_IMPLEMENTED under
                // eventKey.
                error = events.TryGetValue(request.GetString("eventKey") ?? "", out handler) ? handler(player, request, scriptData) : "NOT_IMPLEMENTED";
                answer["scriptData"] = scriptData;
                Save(player);
            }
            if (player != null)
                answer["userId"] = player["userId"];
            if (error != null)
                answer["error"] = new Dictionary<string, object> { { errorField, error } };
            return new GSObject((IDictionary<string, object>)GSJson.From(GSJson.To(answer)));
        }

        static string PlayerFile(string id)
        {
            return Path.Combine(Dir, id + ".json");
        }

        static Dictionary<string, object> Load(string file)
        {
            return (Dictionary<string, object>)GSJson.From(File.ReadAllText(file));
        }

        static void Save(Dictionary<string, object> player)
        {
            File.WriteAllText(PlayerFile((string)player["userId"]), GSJson.To(player));
        }

        static Dictionary<string, object> Find(string field, string value)
        {
            return value == null ? null : Directory.GetFiles(Dir, "*.json").Select(Load).FirstOrDefault(p => value.Equals(p.GetValueOrDefault(field)));
        }

        static Dictionary<string, object> Create(string field, string value)
        {
            Dictionary<string, object> player = new Dictionary<string, object> { { "userId", Guid.NewGuid().ToString("N") }, { "created", Now }, { field, value } };
            Save(player);
            return player;
        }

        static Dictionary<string, object> SignIn(Dictionary<string, object> player)
        {
            PlayerPrefs.SetString(UserKey, (string)player["userId"]);
            PlayerPrefs.Save();
            return player;
        }

        static Dictionary<string, object> Section(Dictionary<string, object> player, string name)
        {
            object section;
            if (!player.TryGetValue(name, out section))
                player[name] = section = new Dictionary<string, object>();
            return (Dictionary<string, object>)section;
        }

        static List<object> List(GSData data, string key)
        {
            object list;
            return data != null && data.BaseData.TryGetValue(key, out list) && list is List<object> ? (List<object>)list : new List<object>();
        }

        // Keeps the sent attributes (all but the event's own keys and the transactions) in a section of the player.
        static string Store(Dictionary<string, object> player, string section, GSData request)
        {
            foreach (KeyValuePair<string, object> sent in request.BaseData.Where(a => !notStored.Contains(a.Key)))
                Section(player, section)[sent.Key] = sent.Value;
            return null;
        }

        static string Read(Dictionary<string, object> player, string section, Dictionary<string, object> scriptData)
        {
            foreach (KeyValuePair<string, object> stored in Section(player, section))
                scriptData[stored.Key] = stored.Value;
            return null;
        }

        // Appends the sent transactions to the player's log; refuses them all if one carries a store receipt, which cannot be verified here.
        static bool Log(Dictionary<string, object> player, GSData request)
        {
            List<object> sent = List(request.GetGSData("TRANSACTIONS"), "TRANSACTIONS");
            if (sent.OfType<Dictionary<string, object>>().Any(t => t.ContainsKey("orderID")))
                return false;
            player["transactions"] = List(new GSData(player), "transactions").Concat(sent).ToList();
            return true;
        }
    }
}
