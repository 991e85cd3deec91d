// A plain stand-in for the Unity engine: PlayerPrefs kept in a JSON file, Resources loaded from the
// Resources folder beside the program, and JsonUtility over serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Written through to a JSON file: the PLAYERPREFS setting, else playerprefs.json here.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                    foreach (JsonProperty p in doc.RootElement.GetProperty("int").EnumerateObject()) values[p.Name] = p.Value.GetInt32();
                    foreach (JsonProperty p in doc.RootElement.GetProperty("float").EnumerateObject()) values[p.Name] = p.Value.GetSingle();
                    foreach (JsonProperty p in doc.RootElement.GetProperty("string").EnumerateObject()) values[p.Name] = p.Value.GetString();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each Set rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }

        public static void Save()
        {
            var file = new Dictionary<string, Dictionary<string, object>>
            {
                ["int"] = Values.Where(v => v.Value is int).ToDictionary(v => v.Key, v => v.Value),
                ["float"] = Values.Where(v => v.Value is float).ToDictionary(v => v.Key, v => v.Value),
                ["string"] = Values.Where(v => v.Value is string).ToDictionary(v => v.Key, v => v.Value),
            };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }

        /// <summary>Forgets what was read, so the next call reads the file again, as a new start does.</summary>
        internal static void Reload() { values = null; }
    }

    /// <summary>
    /// A ScriptableObject from Resources/&lt;path&gt;.json, a TextAsset from a file there, a prefab that
    /// the start program registered under that name. Assets load once and are shared.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return Prefab(path, type);
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object asset)) return asset;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            // A ScriptableObject is read from a JSON file through this JsonUtility, unlike Unity,
            // which loads it from its own serialized asset files.
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            }
            else if (type == typeof(TextAsset) || type == typeof(Object)) asset = new TextAsset(File.ReadAllText(file));
            else return null;
            asset.name = Path.GetFileName(path);
            return loaded[key] = asset;
        }

        internal static Object Prefab(string name, Type type)
        {
            if (name == null || !Engine.prefabs.TryGetValue(name, out Object prefab)) return null;
            GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
            return type.IsInstanceOfType(prefab) ? prefab : typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
        }

        internal static void Reset() { loaded.Clear(); }
    }

    /// <summary>Public and [SerializeField] fields; a field holding a Unity object is written as its name.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            object result = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, result);
            return result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            Fill(doc.RootElement, objectToOverwrite);
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
            {
                Write(writer, obj, true);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
                }
            }
        }

        static void Fill(JsonElement element, object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (element.TryGetProperty(f.Name, out JsonElement value)) f.SetValue(target, Read(value, f.FieldType));
            }
        }

        static object Read(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            // Enums are also read from their names here, while Unity's JsonUtility writes and
            // reads them only as numbers.
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type);
            // A field that holds a Unity object is read as a name and looked up among the
            // registered prefabs, unlike Unity's JsonUtility, which keeps such references as
            // instance IDs.
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Prefab(e.GetString(), type);
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) array.SetValue(Read(item, type.GetElementType()), i++);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            object result = Activator.CreateInstance(type, true);
            Fill(e, result);
            return result;
        }

        static void Write(Utf8JsonWriter w, object value, bool top = false)
        {
            switch (value)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case Enum en: w.WriteNumberValue(Convert.ToInt64(en)); break;
                case float or double: w.WriteNumberValue(Convert.ToDouble(value)); break;
                case IConvertible when value.GetType().IsPrimitive: w.WriteNumberValue(Convert.ToInt64(value)); break;
                // A Unity object inside the value is written as its name, not as the instance ID
                // that Unity's JsonUtility writes.
                case Object o when !top: w.WriteStringValue(o.name); break;
                case IList list:
                    w.WriteStartArray();
                    foreach (object item in list) Write(w, item);
                    w.WriteEndArray();
                    break;
                default:
                    w.WriteStartObject();
                    foreach (FieldInfo f in Fields(value.GetType()))
                    {
                        w.WritePropertyName(f.Name);
                        Write(w, f.GetValue(value));
                    }
                    w.WriteEndObject();
                    break;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// The header text is dropped in this stub, unlike Unity, whose HeaderAttribute keeps it in a
    /// header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>
    /// The bounds are dropped in this stub, unlike Unity, whose RangeAttribute keeps them in min
    /// and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
