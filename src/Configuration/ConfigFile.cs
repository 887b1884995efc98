/*
 * Loads Config from config.json beside the calling assembly, falling back to defaults, and writes
 * it back as indented JSON.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace GarleVan.Configuration
{
    internal class ConfigFile
    {
        private static string ConfigPath => Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "config.json");

        public static Config LoadOrDefault()
        {
            if (!File.Exists(ConfigPath))
            {
                return new Config();
            }
            // A JSON literal null deserializes to null and is replaced by defaults, while
            // malformed JSON throws.
            return JsonConvert.DeserializeObject<Config>(File.ReadAllText(ConfigPath)) ?? new Config();
        }

        public static void Save(Config config)
        {
            // Save adds TypeNameHandling.Auto, but LoadOrDefault reads with default settings.
            File.WriteAllText(ConfigPath, JsonConvert.SerializeObject(config, Formatting.Indented, SerializerSettings));
        }

        private static JsonSerializerSettings SerializerSettings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.Auto,
        };
    }
}
