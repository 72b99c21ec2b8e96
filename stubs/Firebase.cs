// Stand-in for the Firebase SDK (Firebase, Firebase.Auth, Firebase.Database, Firebase.Messaging,
// Firebase.Unity.Editor). The game's server and sign-in service are not rebuilt: the database is a
// JSON tree in one file (setting GAME_DB) shared by every copy of the game that names it, with the
// sign-in accounts beside it; each copy keeps its signed-in user in its data folder (GAME_DATA).
// Messaging has its events, and no messages arrive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        /// <summary>
        /// Always reports Available without checking the device, unlike the SDK, which can report
        /// missing or outdated dependencies.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Answer.Later(() => DependencyStatus.Available); }
    }

    public class FirebaseException : Exception { public FirebaseException(string m) : base(m) { } }

    /// <summary>A service's answer: done now, delivered at the next frame, as a network answer arrives later.</summary>
    public static class Answer
    {
        public static Task<T> Later<T>(Func<T> work)
        {
            var tcs = new TaskCompletionSource<T>();
            try { T r = work(); UnityEngine.Host.NextFrame(() => tcs.SetResult(r)); }
            catch (Exception e) { UnityEngine.Host.NextFrame(() => tcs.SetException(e)); }
            return tcs.Task;
        }
        public static Task Later(Action work) { return Later<bool>(() => { work(); return true; }); }
        public static Task<T> Fail<T>(string why) { return Later<T>(() => throw new FirebaseException(why)); }
        public static Task Fail(string why) { return Later<bool>(() => throw new FirebaseException(why)); }
    }

    /// <summary>The file both stand-ins keep: {"db": tree, "auth": {uid: account}}.</summary>
    public static class Store
    {
        public static string File { get { return UnityEngine.Settings.Get("GAME_DB", ".data/database.json"); } }
        static JsonObject cache;
        static DateTime stamp;
        static string cachedFile;
        public static int Version { get; private set; }

        /// <summary>The whole file, read again when another copy changed it.</summary>
        public static JsonObject Read()
        {
            string f = File;
            DateTime t = System.IO.File.Exists(f) ? System.IO.File.GetLastWriteTimeUtc(f) : DateTime.MinValue;
            if (cache == null || t != stamp || f != cachedFile)
            {
                cache = Load(f);
                stamp = t; cachedFile = f; Version++;
            }
            return cache;
        }

        static JsonObject Load(string f)
        {
            for (int i = 0; ; i++)
                try
                {
                    var o = System.IO.File.Exists(f) ? JsonNode.Parse(System.IO.File.ReadAllText(f)) as JsonObject : null;
                    return o ?? new JsonObject { ["db"] = new JsonObject(), ["auth"] = new JsonObject() };
                }
                catch (Exception) when (i < 20) { Thread.Sleep(5); }
        }

        /// <summary>Changes the file under a lock, against its newest content.</summary>
        public static void Write(Action<JsonObject> change)
        {
            string f = File;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(f)));
            using (var lk = Lock(f + ".lock"))
            {
                cache = Load(f);
                change(cache);
                string tmp = f + "." + Environment.ProcessId + ".tmp";
                System.IO.File.WriteAllText(tmp, cache.ToJsonString());
                System.IO.File.Move(tmp, f, true);
                stamp = System.IO.File.GetLastWriteTimeUtc(f); cachedFile = f; Version++;
            }
        }

        static FileStream Lock(string path)
        {
            for (int i = 0; ; i++)
                try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) when (i < 500) { Thread.Sleep(2); }
        }

        /// <summary>Forgets what this process cached (a new run).</summary>
        public static void Forget() { cache = null; }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>The database is the file that GAME_DB names; the address is not used.</summary>
        public static void SetEditorDatabaseUrl(FirebaseApp app, string url) { }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessage { public string From; }
    public class TokenReceivedEventArgs : EventArgs { public string Token; }
    public class MessageReceivedEventArgs : EventArgs { public FirebaseMessage Message; }
    public static class FirebaseMessaging
    {
        /// <summary>
        /// Nothing raises this event in this stub, so no registration token arrives, unlike the
        /// SDK.
        /// </summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }
}

namespace Firebase.Database
{
    public class DatabaseError { public string Message; }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(DataSnapshot s, DatabaseError e) { Snapshot = s; DatabaseError = e; }
        public DataSnapshot Snapshot { get; }
        public DatabaseError DatabaseError { get; }
    }

    public class DataSnapshot
    {
        readonly JsonNode node;
        public string Key { get; }
        internal DataSnapshot(string key, JsonNode node) { Key = key; this.node = node; }
        public bool Exists { get { return node != null; } }
        public object Value { get { return Tree.ToValue(node); } }
        public DataSnapshot Child(string path)
        {
            JsonNode n = node;
            foreach (var p in Tree.Split(path)) n = n is JsonObject o && o.TryGetPropertyValue(p, out var c) ? c : null;
            return new DataSnapshot(Tree.Split(path).LastOrDefault(), n);
        }
        public bool HasChild(string path) { return Child(path).Exists; }
        public IEnumerable<DataSnapshot> Children
        {
            get { return node is JsonObject o ? o.Select(kv => new DataSnapshot(kv.Key, kv.Value)).ToList() : new List<DataSnapshot>(); }
        }
    }

    static class Tree
    {
        public static string[] Split(string path) { return path.Split('/', StringSplitOptions.RemoveEmptyEntries); }

        public static object ToValue(JsonNode n)
        {
            switch (n)
            {
                case null: return null;
                case JsonObject o: return o.ToDictionary(kv => kv.Key, kv => ToValue(kv.Value));
                case JsonArray a: return a.Select(ToValue).ToList();
                default:
                    var e = JsonDocument.Parse(n.ToJsonString()).RootElement;
                    switch (e.ValueKind)
                    {
                        case JsonValueKind.String: return e.GetString();
                        case JsonValueKind.True: return true;
                        case JsonValueKind.False: return false;
                        default: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                    }
            }
        }

        /// <summary>A value as Firebase keeps it: numbers, bools, strings and objects; nulls and empty objects vanish.</summary>
        public static JsonNode FromValue(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return Number(f);
                case double d: return Number(d);
                case System.Collections.IDictionary dict:
                    var o = new JsonObject();
                    foreach (System.Collections.DictionaryEntry kv in dict)
                    {
                        var c = FromValue(kv.Value);
                        if (c != null) o[kv.Key.ToString()] = c;
                    }
                    return o.Count == 0 ? null : o;
                case System.Collections.IEnumerable list:
                    var d2 = new Dictionary<string, object>();
                    int i = 0;
                    foreach (var x in list) d2[(i++).ToString()] = x;
                    return FromValue(d2);
                default:
                    if (v.GetType().IsEnum) return JsonValue.Create(v.ToString());
                    return JsonValue.Create(Convert.ToInt64(v));
            }
        }

        static JsonNode Number(double d) { return d == Math.Floor(d) && Math.Abs(d) < 1e15 ? JsonValue.Create((long)d) : JsonValue.Create(d); }

        public static JsonNode Get(JsonObject root, string[] path)
        {
            JsonNode n = root;
            foreach (var p in path) n = n is JsonObject o && o.TryGetPropertyValue(p, out var c) ? c : null;
            return n;
        }

        public static void Set(JsonObject root, string[] path, JsonNode value)
        {
            if (path.Length == 0) return;
            JsonObject o = root;
            var trail = new List<(JsonObject, string)>();
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (!(o[path[i]] is JsonObject next)) { if (value == null) return; next = new JsonObject(); o[path[i]] = next; }
                trail.Add((o, path[i]));
                o = next;
            }
            if (value == null) o.Remove(path[^1]); else o[path[^1]] = value;
            for (int i = trail.Count - 1; i >= 0; i--)
                if (((JsonObject)trail[i].Item1[trail[i].Item2]).Count == 0) trail[i].Item1.Remove(trail[i].Item2);
        }
    }

    public class FirebaseDatabase
    {
        static FirebaseDatabase instance;
        public static FirebaseDatabase DefaultInstance { get { return instance ?? (instance = new FirebaseDatabase()); } }
        internal readonly List<DatabaseReference.Listener> listeners = new List<DatabaseReference.Listener>();
        int seen = -1;

        static FirebaseDatabase() { UnityEngine.Host.Resetting += () => { instance = null; Store.Forget(); }; }

        public DatabaseReference GetReference(string path) { return new DatabaseReference(this, Tree.Split(path)); }

        internal JsonObject Db { get { return (JsonObject)Store.Read()["db"]; } }

        internal void Write(Action<JsonObject> change) { Store.Write(all => change((JsonObject)all["db"])); }

        /// <summary>Each frame: delivers ValueChanged to every listener whose value differs from what it saw last.</summary>
        internal bool Poll()
        {
            var db = Db;
            if (seen == Store.Version && listeners.All(l => l.delivered != null)) return true;
            seen = Store.Version;
            foreach (var l in listeners.ToList())
            {
                var node = Tree.Get(db, l.path);
                string json = node?.ToJsonString() ?? "null";
                if (json == l.delivered) continue;
                l.delivered = json;
                l.handler(l.reference, new ValueChangedEventArgs(new DataSnapshot(l.path.LastOrDefault(), node?.DeepClone()), null));
            }
            return true;
        }
    }

    public class DatabaseReference
    {
        internal sealed class Listener
        {
            public string[] path; public EventHandler<ValueChangedEventArgs> handler; public string delivered; public DatabaseReference reference;
        }

        readonly FirebaseDatabase db;
        readonly string[] path;
        internal DatabaseReference(FirebaseDatabase db, string[] path) { this.db = db; this.path = path; }

        public string Key { get { return path.LastOrDefault(); } }
        public DatabaseReference Child(string p) { return new DatabaseReference(db, path.Concat(Tree.Split(p)).ToArray()); }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Answer.Later(() => new DataSnapshot(Key, Tree.Get(db.Db, path)?.DeepClone()));
        }
        public Task SetValueAsync(object value)
        {
            return Answer.Later(() => db.Write(root => Tree.Set(root, path, Tree.FromValue(value))));
        }
        public Task UpdateChildrenAsync(IDictionary<string, object> update)
        {
            return Answer.Later(() => db.Write(root => { foreach (var kv in update) Tree.Set(root, path.Concat(Tree.Split(kv.Key)).ToArray(), Tree.FromValue(kv.Value)); }));
        }
        public Task RemoveValueAsync() { return SetValueAsync(null); }

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                if (db.listeners.Count == 0) UnityEngine.Host.AddTicker(db.Poll);
                db.listeners.Add(new Listener { path = path, handler = value, reference = this });
            }
            remove
            {
                var l = db.listeners.FirstOrDefault(x => x.handler == value && x.path.SequenceEqual(path));
                if (l != null) db.listeners.Remove(l);
            }
        }
        public override string ToString() { return "/" + string.Join("/", path); }
    }
}

namespace Firebase.Auth
{
    public class Credential
    {
        internal string token;
        public string Provider { get; internal set; }
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken) { return new Credential { token = accessToken, Provider = "facebook.com" }; }
    }

    public class FirebaseUser
    {
        readonly FirebaseAuth auth;
        internal FirebaseUser(FirebaseAuth auth, string uid) { this.auth = auth; UserId = uid; }
        public string UserId { get; }
        JsonObject Account { get { return (JsonObject)Accounts.All()[UserId]; } }
        public string DisplayName { get { return (string)Account?["name"] ?? ""; } }

        public Task UpdatePasswordAsync(string password)
        {
            // Accepts any non-empty password, while the SDK also refuses passwords shorter than
            // six characters.
            if (string.IsNullOrEmpty(password)) return Answer.Fail("empty password");
            return Answer.Later(() => Accounts.Change(a => a[UserId]["password"] = password));
        }
        public Task DeleteAsync()
        {
            // Removes the account at the call, before the returned task completes, and clears only
            // this copy's session.
            Accounts.Change(a => a.Remove(UserId));
            if (auth.CurrentUser?.UserId == UserId) auth.SignOut();
            return Answer.Later(() => { });
        }
        public Task<FirebaseUser> LinkWithCredentialAsync(Credential c)
        {
            string fb = Accounts.FacebookId(c);
            if (fb == null || Accounts.All().Any(kv => kv.Key != UserId && (string)kv.Value["facebook"] == fb))
                return Answer.Fail<FirebaseUser>("credential already in use");
            Accounts.Change(a => { a[UserId]["facebook"] = fb; a[UserId]["name"] = Facebook.Unity.FB.NameOf(fb); });
            return Answer.Later(() => this);
        }
        public Task<FirebaseUser> UnlinkAsync(string provider)
        {
            if (provider != "facebook.com" || Account?["facebook"] == null) return Answer.Fail<FirebaseUser>("not linked");
            Accounts.Change(a => ((JsonObject)a[UserId]).Remove("facebook"));
            return Answer.Later(() => this);
        }
    }

    static class Accounts
    {
        public static JsonObject All() { return (JsonObject)(Store.Read()["auth"] ?? new JsonObject()); }
        public static void Change(Action<JsonObject> c)
        {
            Store.Write(all => { if (!(all["auth"] is JsonObject)) all["auth"] = new JsonObject(); c((JsonObject)all["auth"]); });
        }
        public static string Find(string field, string value)
        {
            return All().Where(kv => (string)kv.Value[field] == value).Select(kv => kv.Key).FirstOrDefault();
        }
        /// <summary>The Facebook account behind a token of the Facebook stand-in ("fb-token-" + its id).</summary>
        public static string FacebookId(Credential c)
        {
            return c?.token != null && c.token.StartsWith("fb-token-") ? c.token.Substring(9) : null;
        }
        public static string NewUid() { return Guid.NewGuid().ToString("N").Substring(0, 28); }
    }

    public class FirebaseAuth
    {
        static FirebaseAuth instance;
        public static FirebaseAuth DefaultInstance { get { return instance ?? (instance = new FirebaseAuth()); } }
        FirebaseUser current;
        static string SessionFile { get { return Path.Combine(UnityEngine.Settings.DataFolder, "auth-session.txt"); } }

        static FirebaseAuth() { UnityEngine.Host.Resetting += () => instance = null; }

        FirebaseAuth()
        {
            if (File.Exists(SessionFile))
            {
                string uid = File.ReadAllText(SessionFile).Trim();
                if (Accounts.All().ContainsKey(uid)) current = new FirebaseUser(this, uid);
            }
        }

        public FirebaseUser CurrentUser { get { return current; } }

        Task<FirebaseUser> SignIn(string uid)
        {
            current = new FirebaseUser(this, uid);
            Directory.CreateDirectory(UnityEngine.Settings.DataFolder);
            File.WriteAllText(SessionFile, uid);
            FirebaseUser user = current;
            return Answer.Later(() => user);
        }
        static Task<FirebaseUser> Fail(string why) { return Answer.Fail<FirebaseUser>(why); }

        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            // Always makes a new anonymous account, even when one is signed in, while the SDK
            // returns the signed-in anonymous user instead.
            string uid = Accounts.NewUid();
            Accounts.Change(a => a[uid] = new JsonObject { ["anonymous"] = true });
            return SignIn(uid);
        }

        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            // Checks only for an "@" and a non-empty password, while the SDK also refuses
            // passwords shorter than six characters.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || !email.Contains("@")) return Fail("invalid e-mail or password");
            if (Accounts.Find("email", email) != null) return Fail("e-mail already in use");
            string uid = Accounts.NewUid();
            Accounts.Change(a => a[uid] = new JsonObject { ["email"] = email, ["password"] = password });
            return SignIn(uid);
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            string uid = Accounts.Find("email", email);
            if (uid == null || (string)Accounts.All()[uid]["password"] != password) return Fail("wrong e-mail or password");
            return SignIn(uid);
        }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential c)
        {
            string fb = Accounts.FacebookId(c);
            if (fb == null) return Fail("invalid credential");
            string uid = Accounts.Find("facebook", fb);
            if (uid == null)
            {
                uid = Accounts.NewUid();
                Accounts.Change(a => a[uid] = new JsonObject { ["facebook"] = fb, ["name"] = Facebook.Unity.FB.NameOf(fb) });
            }
            return SignIn(uid);
        }

        public Task SendPasswordResetEmailAsync(string email)
        {
            if (string.IsNullOrEmpty(email) || Accounts.Find("email", email) == null) return Answer.Fail("no user with this e-mail");
            // Sends no e-mail: it prints the address and completes.
            UnityEngine.Host.Print("password reset e-mail sent to " + email);
            return Answer.Later(() => { });
        }

        public void SignOut()
        {
            current = null;
            if (File.Exists(SessionFile)) File.Delete(SessionFile);
        }
    }
}
