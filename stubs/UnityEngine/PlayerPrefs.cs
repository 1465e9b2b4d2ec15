// Stand-in for UnityEngine.PlayerPrefs (Unity engine): int, float and string values by key, kept in
// <persistentDataPath>/playerprefs.json. They are read from the file on first use and again whenever
// persistentDataPath has changed; Save() writes the file, and so does EnginePlayer.SendApplicationQuit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedFrom;

        private static void EnsureLoaded()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (path == loadedFrom)
            {
                return;
            }
            // Moving to a new path drops every value held in memory, including any Set that has
            // not been saved yet. Unity is not reset this way, because it keeps its preferences
            // apart from persistentDataPath.
            values.Clear();
            loadedFrom = path;
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement section;
                    if (doc.RootElement.TryGetProperty("ints", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            values[p.Name] = p.Value.GetInt32();
                        }
                    }
                    if (doc.RootElement.TryGetProperty("floats", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            values[p.Name] = p.Value.GetSingle();
                        }
                    }
                    if (doc.RootElement.TryGetProperty("strings", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            values[p.Name] = p.Value.GetString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
        }

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            EnsureLoaded();
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            EnsureLoaded();
            object value;
            return values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            EnsureLoaded();
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            EnsureLoaded();
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            EnsureLoaded();
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            EnsureLoaded();
            values[key] = value ?? "";
        }

        public static void DeleteKey(string key)
        {
            EnsureLoaded();
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            EnsureLoaded();
            values.Clear();
        }

        public static void Save()
        {
            EnsureLoaded();
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
                using (FileStream stream = File.Create(loadedFrom))
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    writer.WriteStartObject();
                    writer.WriteStartObject("ints");
                    foreach (KeyValuePair<string, object> pair in values)
                    {
                        if (pair.Value is int)
                        {
                            writer.WriteNumber(pair.Key, (int)pair.Value);
                        }
                    }
                    writer.WriteEndObject();
                    writer.WriteStartObject("floats");
                    foreach (KeyValuePair<string, object> pair in values)
                    {
                        if (pair.Value is float)
                        {
                            writer.WriteNumber(pair.Key, (float)pair.Value);
                        }
                    }
                    writer.WriteEndObject();
                    writer.WriteStartObject("strings");
                    foreach (KeyValuePair<string, object> pair in values)
                    {
                        if (pair.Value is string)
                        {
                            writer.WriteString(pair.Key, (string)pair.Value);
                        }
                    }
                    writer.WriteEndObject();
                    writer.WriteEndObject();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot write " + loadedFrom + ": " + e.Message);
            }
        }

        // Tests: forget the values held in memory; the next use reads the file again.
        internal static void Reset()
        {
            values.Clear();
            loadedFrom = null;
        }
    }
}
