// Small working replacement for the Firebase Remote Config server and client: FetchAsync reads the
// parameters from the JSON file that REMOTE_CONFIG_FILE names (stubs/remote-config.json by
// default). A parameter's value is its string, or the JSON text of anything else.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.Analytics { }

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }
    public enum FetchFailureReason { Throttled, Error }

    public class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public DateTime FetchTime { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        static IDictionary<string, object> defaults = new Dictionary<string, object>();
        static Dictionary<string, string> fetched, activated = new Dictionary<string, string>();
        public static ConfigInfo Info { get; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> defaultValues) => defaults = defaultValues;

        /// <summary>Faults, with Info saying Failure and Error, when the file is missing or unreadable.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration) => Task.Run(() =>
        {
            try
            {
                string file = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE") ?? "stubs/remote-config.json";
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                fetched = doc.RootElement.EnumerateObject().ToDictionary(p => p.Name,
                    p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
                Info.LastFetchStatus = LastFetchStatus.Success;
                Info.FetchTime = DateTime.UtcNow;
            }
            catch (Exception)
            {
                Info.LastFetchStatus = LastFetchStatus.Failure;
                Info.LastFetchFailureReason = FetchFailureReason.Error;
                throw;
            }
        });

        public static bool ActivateFetched()
        {
            if (fetched == null)
                return false;
            activated = fetched;
            fetched = null;
            return true;
        }

        /// <summary>The activated value, else the default.</summary>
        public static ConfigValue GetValue(string key) => new ConfigValue
        {
            StringValue = activated.TryGetValue(key, out string v) ? v : defaults.TryGetValue(key, out object d) ? Convert.ToString(d) : ""
        };
    }
}
