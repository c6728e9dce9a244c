// Stands in for UnityEngine.PlayerPrefs: ints, floats and strings kept in a JSON file (EngineHost.PrefsPath) or in memory.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = Load(EngineHost.PrefsPath);
                return values;
            }
        }

        internal static void Forget()
        {
            values = null;
        }

        static Dictionary<string, object> Load(string path)
        {
            var result = new Dictionary<string, object>();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return result;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    JsonElement v = p.Value;
                    if (v.ValueKind == JsonValueKind.String)
                        result[p.Name] = v.GetString();
                    else if (v.ValueKind == JsonValueKind.Number)
                    {
                        string raw = v.GetRawText();
                        if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0)
                            result[p.Name] = v.GetSingle();
                        else
                            result[p.Name] = v.GetInt32();
                    }
                }
            }
            return result;
        }

        public static void Save()
        {
            string path = EngineHost.PrefsPath;
            // With no PrefsPath the prefs stay in memory only and Save writes nothing, whereas
            // Unity's Save always writes them to the platform's storage.
            if (string.IsNullOrEmpty(path))
                return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in Values)
                    {
                        if (kv.Value is int i)
                            writer.WriteNumber(kv.Key, i);
                        else if (kv.Value is float f)
                        {
                            string text = float.IsFinite(f) ? f.ToString("R", CultureInfo.InvariantCulture) : "0";
                            if (text.IndexOfAny(new[] { '.', 'E' }) < 0)
                                text += ".0";
                            writer.WritePropertyName(kv.Key);
                            writer.WriteRawValue(text);
                        }
                        else
                            writer.WriteString(kv.Key, (string)kv.Value);
                    }
                    writer.WriteEndObject();
                }
                File.WriteAllBytes(path, stream.ToArray());
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            if (!Values.TryGetValue(key, out v))
                return defaultValue;
            if (v is float f)
                return f;
            return v is int i ? i : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }
    }
}
