// Stand-in for the Facebook SDK's FB: a local user (FB_USER_ID / FB_USER_NAME) and app requests kept in
// a JSON file under GAME_FACEBOOK_DIR that several players can share; answers come on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

public static class FB
{
    internal class Who { public string id, name; }
    internal class User : Who { public bool loggedIn; }
    internal class Request { public string id, data, message, created_time; public Who from, to; }
    internal class Store { public List<User> users = new List<User>(); public List<Request> requests = new List<Request>(); public long nextId = 1; }

    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; } = "";
    public static string AccessToken { get; private set; } = "";

    static string MyId { get { return Environment.GetEnvironmentVariable("FB_USER_ID") ?? "10001"; } }
    static string MyName { get { return Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Local Player"; } }

    static string StorePath
    {
        get
        {
            string dir = Environment.GetEnvironmentVariable("GAME_FACEBOOK_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "gamedata", "facebook");
            return Path.Combine(dir, "facebook.json");
        }
    }

    static Store Load()
    {
        return File.Exists(StorePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(StorePath), options) : new Store();
    }

    static void Save(Store store)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
        File.WriteAllText(StorePath, JsonSerializer.Serialize(store, options));
    }

    static string Json(object o) { return JsonSerializer.Serialize(o, options); }

    static void Answer(FacebookDelegate callback, string text)
    {
        Debug.Log("[FB] answer: " + text);
        if (callback != null) EngineLoop.Later(() => callback(new FBResult(text)));
    }

    static void Error(FacebookDelegate callback, string message) { Answer(callback, Json(new { error = new { message = message } })); }

    static void SetSession(bool loggedIn)
    {
        IsLoggedIn = loggedIn;
        UserId = loggedIn ? MyId : "";
        AccessToken = loggedIn ? "stand-in-token-" + MyId : "";
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        IsInitialized = true;
        SetSession(Load().users.Any(u => u.id == MyId && u.loggedIn));
        Debug.Log("[FB] Init, logged in: " + IsLoggedIn);
        if (onInitComplete != null) EngineLoop.Later(() => onInitComplete());
    }

    public static void ActivateApp() { Debug.Log("[FB] ActivateApp"); }

    /// <summary>
    /// The SDK's Login shows a dialog the player can decline. This stub never asks, ignores scope
    /// and always reports success as the FB_USER_ID player.
    /// </summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        Debug.Log("[FB] Login(" + scope + ") as " + MyId);
        Store store = Load();
        User me = store.users.FirstOrDefault(u => u.id == MyId);
        if (me == null) store.users.Add(me = new User { id = MyId });
        me.name = MyName;
        me.loggedIn = true;
        Save(store);
        SetSession(true);
        Answer(callback, Json(new { is_logged_in = true, user_id = UserId, access_token = AccessToken }));
    }

    public static void Logout()
    {
        Debug.Log("[FB] Logout " + UserId);
        Store store = Load();
        foreach (User u in store.users.Where(u => u.id == UserId)) u.loggedIn = false;
        Save(store);
        SetSession(false);
    }

    // Without "to" the request goes to every other known player, as if all were picked in the dialog.
    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data, string title, FacebookDelegate callback)
    {
        Debug.Log("[FB] AppRequest " + data + " (" + actionType + " " + objectId + ") to " + (to == null ? "friends" : string.Join(",", to)) + ": " + title + " / " + message);
        if (!IsLoggedIn) { Error(callback, "Not logged in"); return; }
        Store store = Load();
        string[] recipients = to ?? store.users.Where(u => u.id != UserId).Select(u => u.id).ToArray();
        if (recipients.Length == 0) { Answer(callback, Json(new { cancelled = true })); return; }
        string requestId = (store.nextId++).ToString();
        Who from = new Who { id = UserId, name = store.users.First(u => u.id == UserId).name };
        foreach (string id in recipients)
        {
            User user = store.users.FirstOrDefault(u => u.id == id);
            store.requests.Add(new Request
            {
                id = requestId + "_" + id, data = data, message = message, created_time = DateTime.UtcNow.ToString("s"),
                from = from, to = new Who { id = id, name = user == null ? "" : user.name }
            });
        }
        Save(store);
        Answer(callback, Json(new { request = requestId, to = recipients }));
    }

    /// <summary>
    /// The Graph API reads the query string and serves many paths. This stub drops everything after
    /// '?', so requested fields have no effect. It answers only GET me, me/friends and
    /// me/apprequests, plus DELETE of a request addressed to this player. Its me/friends lists
    /// every other stored player rather than only real friends.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback)
    {
        string path = query.Split('?')[0].Trim('/');
        Debug.Log("[FB] API " + method + " /" + path);
        if (!IsLoggedIn) { Error(callback, "Not logged in"); return; }
        Store store = Load();
        if (method == HttpMethod.GET && path == "me")
            Answer(callback, Json(new Who { id = UserId, name = store.users.First(u => u.id == UserId).name }));
        else if (method == HttpMethod.GET && path == "me/friends")
            Answer(callback, Json(new { data = store.users.Where(u => u.id != UserId).Select(u => new Who { id = u.id, name = u.name }).ToList() }));
        else if (method == HttpMethod.GET && path == "me/apprequests")
            Answer(callback, Json(new { data = store.requests.Where(r => r.to.id == UserId).ToList() }));
        else if (method == HttpMethod.DELETE && store.requests.RemoveAll(r => r.id == path && r.to.id == UserId) > 0)
        {
            Save(store);
            Answer(callback, Json(new { success = true }));
        }
        else
            Error(callback, "Stand-in Graph API has nothing for " + method + " /" + path);
    }
}
