// Stand-in for the Firebase SDK (App, Auth, Database, Messaging, Analytics, RemoteConfig): no server
// can be had here. Sign-in is anonymous and local, the database is an in-memory tree, remote config
// answers the values of the FIREBASE_REMOTE_CONFIG setting ("key=value;key=value"), messaging hands a
// subscriber a token and the one push of the FIREBASE_PUSH setting (the same form), and each call is logged.
// Answers come as completed tasks; their continuations run on the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        // The pairs of a "key=value;key=value" setting.
        internal static Dictionary<string, string> Setting(string name) => (Environment.GetEnvironmentVariable(name) ?? "").Split(';')
            .Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1]);
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) => Debug.Log("Firebase database url: " + url);
    }
}

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        public string DisplayName => "";
        public string UserId { get; internal set; }
        /// <summary>
        /// Gives a fixed token built from the user id, ignoring forceRefresh; Firebase issues a
        /// signed ID token from its server.
        /// </summary>
        public Task<string> TokenAsync(bool forceRefresh) => Task.FromResult("local-token-" + UserId);
    }

    public class FirebaseAuth
    {
        static FirebaseAuth sInstance;
        public static FirebaseAuth DefaultInstance => sInstance ?? (sInstance = new FirebaseAuth());
        public FirebaseUser CurrentUser { get; private set; }
        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            // Each call makes a new local user from the device id and succeeds at once; Firebase
            // signs in through its server and can fail.
            CurrentUser = new FirebaseUser { UserId = "anonymous-" + SystemInfo.deviceUniqueIdentifier };
            Debug.Log("Firebase auth: anonymous sign-in");
            return Task.FromResult(CurrentUser);
        }
    }
}

namespace Firebase.Database
{
    public static class ServerValue
    {
        public static object Timestamp => new Dictionary<string, string> { { ".sv", "timestamp" } };
    }

    public class DataSnapshot
    {
        readonly JsonNode mValue;
        internal DataSnapshot(JsonNode value) { mValue = value; }
        public string GetRawJsonValue() => mValue?.ToJsonString();
    }

    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        internal readonly JsonObject mRoot = new JsonObject();
        public DatabaseReference RootReference => new DatabaseReference(new string[0]);
        public DatabaseReference GetReference(string path) => new DatabaseReference(path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
    }

    public class DatabaseReference
    {
        readonly string[] mPath;
        internal DatabaseReference(string[] path) { mPath = path; }
        public DatabaseReference Child(string pathString) => new DatabaseReference(mPath.Concat(pathString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray());

        JsonObject Parent(bool create)
        {
            JsonObject node = FirebaseDatabase.DefaultInstance.mRoot;
            foreach (string key in mPath.Take(mPath.Length - 1))
            {
                if (!(node[key] is JsonObject next))
                {
                    if (!create) return null;
                    node[key] = next = new JsonObject();
                }
                node = next;
            }
            return node;
        }

        public Task SetValueAsync(object value)
        {
            // A ServerValue.Timestamp value is stored as this device's current time in Unix
            // milliseconds; Firebase fills it in from its server's clock.
            object stored = value is Dictionary<string, string> d && d.ContainsKey(".sv") ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : value;
            return SetRawJsonValueAsync(JsonSerializer.Serialize(stored));
        }

        public Task SetRawJsonValueAsync(string json)
        {
            Debug.Log("Firebase database set /" + string.Join("/", mPath) + " = " + json);
            Parent(true)[mPath.Last()] = JsonNode.Parse(json);
            return Task.CompletedTask;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            JsonNode value = mPath.Length == 0 ? FirebaseDatabase.DefaultInstance.mRoot : Parent(false)?[mPath.Last()];
            return Task.FromResult(new DataSnapshot(value));
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; }
    }
    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }
    // The push service: a subscriber gets this device's token, and the one message of the
    // FIREBASE_PUSH setting ("key=value;key=value"), each on the frame loop.
    public static class FirebaseMessaging
    {
        static void Later(Action deliver) => Task.Factory.StartNew(deliver, System.Threading.CancellationToken.None, TaskCreationOptions.None, World.Scheduler);

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add => Later(() => value(null, new TokenReceivedEventArgs("push-token-" + SystemInfo.deviceUniqueIdentifier)));
            // Removing a handler does nothing here, for this event and for MessageReceived; a real
            // event removal stops further calls to that handler.
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add
            {
                var message = new FirebaseMessage { Data = FirebaseApp.Setting("FIREBASE_PUSH") };
                if (message.Data.Count > 0) Later(() => value(null, new MessageReceivedEventArgs(message)));
            }
            remove { }
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string mText;
        public Parameter(string name, string value) { mText = name + "=" + value; }
        public Parameter(string name, long value) { mText = name + "=" + value; }
        public Parameter(string name, double value) { mText = name + "=" + value; }
    }
    public static class FirebaseAnalytics
    {
        public static void SetUserId(string id) => Debug.Log("FirebaseAnalytics user: " + id);
        public static void SetAnalyticsCollectionEnabled(bool enabled) => Debug.Log("FirebaseAnalytics collection: " + enabled);
        public static void SetUserProperty(string name, string property) => Debug.Log("FirebaseAnalytics property: " + name + "=" + property);
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log("FirebaseAnalytics event: " + name + " " + string.Join(", ", parameters.Select(p => p.mText)));
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }
    public enum ValueSource { StaticValue, DefaultValue, RemoteValue }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public DateTime FetchTime { get; internal set; }
    }

    public struct ConfigValue
    {
        public ValueSource Source { get; internal set; }
        public string StringValue { get; internal set; }
        public bool BooleanValue => bool.TryParse(StringValue, out bool b) ? b : StringValue == "1";
        public double DoubleValue => double.TryParse(StringValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : 0;
        public long LongValue => (long)DoubleValue;
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> sFetched, sActive = new Dictionary<string, string>();
        public static ConfigInfo Info { get; private set; } = new ConfigInfo();

        // The "server": the FIREBASE_REMOTE_CONFIG setting, read at each fetch.
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            // cacheExpiration is ignored and every fetch reports success; Firebase returns the
            // cached values while they are younger than cacheExpiration, and a fetch can fail.
            sFetched = FirebaseApp.Setting("FIREBASE_REMOTE_CONFIG");
            Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success, FetchTime = DateTime.UtcNow };
            Debug.Log("Firebase remote config fetched (" + sFetched.Count + " values)");
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            if (sFetched == null) return false;
            sActive = sFetched;
            sFetched = null;
            return true;
        }

        public static ConfigValue GetValue(string key) =>
            sActive.TryGetValue(key, out string v) ? new ConfigValue { Source = ValueSource.RemoteValue, StringValue = v } : new ConfigValue { Source = ValueSource.StaticValue, StringValue = "" };
    }
}
