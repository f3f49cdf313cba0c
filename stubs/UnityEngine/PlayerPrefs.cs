// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// PlayerPrefs kept in a JSON file under Application.persistentDataPath, and JsonUtility
// handed on to Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        internal static void Forget() => data = null;

        static Dictionary<string, string> D
        {
            get
            {
                // Re-reads the file whenever persistentDataPath differs from the path last loaded,
                // discarding values that were set but not saved. Unity does not keep PlayerPrefs
                // under persistentDataPath, so there a change of that path loses nothing.
                if (data != null && loadedFrom == FilePath) return data;
                loadedFrom = FilePath;
                data = new Dictionary<string, string>();
                if (File.Exists(loadedFrom))
                    foreach (var p in JObject.Parse(File.ReadAllText(loadedFrom)).Properties())
                        data[p.Name] = (string)p.Value;
                return data;
            }
        }

        public static void SetString(string key, string value) => D[key] = value ?? "";
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);

        public static void Save()
        {
            var d = D;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(d, Formatting.Indented));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? (type.IsValueType ? Activator.CreateInstance(type) : null) : JsonConvert.DeserializeObject(json, type, settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);

        // Unity's rules: public fields and [SerializeField] fields (inherited too) of serializable types; no properties.
        sealed class FieldsOnly : DefaultContractResolver
        {
            static bool Serializable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
                if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
                return !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                var seen = new HashSet<string>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                                    && Serializable(f.FieldType) && seen.Add(f.Name)));
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.PropertyName = member.Name;
                p.Readable = p.Writable = true;
                p.Ignored = false;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                var c = base.CreateObjectContract(type);
                if (!type.IsValueType && !type.IsAbstract)
                {
                    var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    c.DefaultCreator = ctor != null ? () => ctor.Invoke(null) : () => RuntimeHelpers.GetUninitializedObject(type);
                    c.DefaultCreatorNonPublic = false;
                }
                return c;
            }
        }
    }
}
