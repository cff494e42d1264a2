// Stand-in for the Unity engine's Resources.Load: reads <Root>/<path>.json; a JSON with "components" is a
// prefab (an inactive asset hierarchy), anything else a ScriptableObject asset named by the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from JSON files under Root and caches each result by its normalized path,
    /// reusing it while it is still alive. A file with a top-level "components" key becomes an
    /// inactive prefab hierarchy. All of its nodes are built before any component fields are
    /// filled, so "./child" references can resolve inside the prefab. Any other file becomes a
    /// ScriptableObject of the type named by the file.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>Folder of the JSON assets and prefabs (default: Resources next to the program).</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static Object Load(string path)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            Object cached;
            if (s_Cache.TryGetValue(path, out cached) && Object.Alive(cached)) return cached;
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file))
            {
                // Unity's Resources.Load returns null quietly for a missing path, while this stub
                // also logs a warning.
                Debug.LogWarning("Resources.Load: no asset at " + path);
                return null;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                JsonElement root = doc.RootElement;
                string shortName = path.Substring(path.LastIndexOf('/') + 1);
                if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("components", out _)) return LoadPrefab(path, shortName, root);
                return LoadAsset(path, shortName, root);
            }
        }

        internal static void ResetCache() { s_Cache.Clear(); }

        static Object LoadAsset(string path, string typeName, JsonElement root)
        {
            Type t = FindType(typeName, typeof(ScriptableObject));
            if (t == null)
            {
                Debug.LogWarning("Resources.Load: no ScriptableObject type named " + typeName);
                return null;
            }
            ScriptableObject asset = (ScriptableObject)Serialization.New(t);
            asset.name = typeName;
            s_Cache[path] = asset;
            Serialization.ReadInto(asset, root, ResolveExternal);
            Serialization.InitDefaults(asset);
            return asset;
        }

        static Object LoadPrefab(string path, string defaultName, JsonElement root)
        {
            List<KeyValuePair<Component, JsonElement>> fills = new List<KeyValuePair<Component, JsonElement>>();
            List<Component> all = new List<Component>();
            GameObject go = BuildNode(root, null, defaultName, fills, all);
            s_Cache[path] = go;
            Serialization.RefResolver resolve = (t, text) => text.StartsWith("./") ? InPrefab(go, t, text) : ResolveExternal(t, text);
            foreach (KeyValuePair<Component, JsonElement> fill in fills)
            {
                Serialization.ReadInto(fill.Key, fill.Value, resolve);
                Serialization.InitDefaults(fill.Key);
            }
            foreach (Component c in all) Serialization.FillPlaceholders(c);
            return go;
        }

        static GameObject BuildNode(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> fills, List<Component> all)
        {
            JsonElement v;
            string name = e.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultName;
            GameObject go = new GameObject(name, false);
            if (parent == null) go.m_IsAsset = true;
            else
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            if (e.TryGetProperty("active", out v)) go.m_ActiveSelf = v.ValueKind != JsonValueKind.False;
            if (e.TryGetProperty("layer", out v))
            {
                int layer = LayerMask.NameToLayer(v.GetString());
                if (layer < 0) Debug.LogWarning("Prefab " + name + ": unknown layer " + v.GetString());
                go.layer = Math.Max(layer, 0);
            }
            if (e.TryGetProperty("position", out v)) go.transform.localPosition = ReadVector(v, Vector3.zero);
            if (e.TryGetProperty("eulerAngles", out v)) go.transform.localEulerAngles = ReadVector(v, Vector3.zero);
            if (e.TryGetProperty("scale", out v)) go.transform.localScale = ReadVector(v, Vector3.one);
            if (e.TryGetProperty("components", out v) && v.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string typeName = ce.GetProperty("type").GetString();
                    Type t = FindType(typeName, typeof(Component));
                    if (t == null)
                    {
                        Debug.LogWarning("Prefab " + name + ": no component type named " + typeName);
                        continue;
                    }
                    Component c = go.AddComponentSilently(t);
                    all.Add(c);
                    JsonElement fields;
                    if (ce.TryGetProperty("fields", out fields)) fills.Add(new KeyValuePair<Component, JsonElement>(c, fields));
                }
            }
            if (e.TryGetProperty("children", out v) && v.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement child in v.EnumerateArray()) BuildNode(child, go.transform, "GameObject", fills, all);
            }
            return go;
        }

        static Vector3 ReadVector(JsonElement e, Vector3 value)
        {
            object boxed = value;
            Serialization.ReadInto(boxed, e, null);
            return (Vector3)boxed;
        }

        static Object InPrefab(GameObject root, Type fieldType, string text)
        {
            string sub = text.Substring(2).Trim('/');
            Transform t = sub.Length == 0 ? root.transform : root.transform.Find(sub);
            if (t == null)
            {
                Debug.LogWarning("Prefab " + root.name + ": no child at " + text);
                return null;
            }
            if (fieldType.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
            Component c = typeof(Component).IsAssignableFrom(fieldType) ? t.GetComponent(fieldType) : null;
            if (c == null) Debug.LogWarning("Prefab " + root.name + ": no " + fieldType.Name + " at " + text);
            return c;
        }

        /// <summary>A reference by Resources path: a prefab root, a component on it, an asset, or a blank
        /// placeholder asset for Sprite/Texture/AudioClip/Material.</summary>
        static Object ResolveExternal(Type fieldType, string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            // Unlike Unity, which loads the real asset, Sprite, Texture, AudioClip and Material
            // references become new blank objects named by the path, and these are not cached.
            if (typeof(Sprite).IsAssignableFrom(fieldType) || typeof(Texture).IsAssignableFrom(fieldType) || typeof(AudioClip).IsAssignableFrom(fieldType) || typeof(Material).IsAssignableFrom(fieldType))
            {
                Object blank = (Object)Serialization.New(fieldType == typeof(Texture) ? typeof(Texture2D) : fieldType);
                blank.name = text;
                return blank;
            }
            Object o = Load(text);
            if (o == null) return null;
            if (fieldType.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(fieldType))
            {
                Component c = go.GetComponent(fieldType);
                if (c == null) Debug.LogWarning("Resources: prefab " + text + " has no " + fieldType.Name);
                return c;
            }
            Debug.LogWarning("Resources: " + text + " is not a " + fieldType.Name);
            return null;
        }

        /// <summary>A type by full name (namespace where it has one), or an engine type by its short name.</summary>
        static Type FindType(string name, Type baseType)
        {
            Type found;
            string key = baseType.Name + ":" + name;
            if (s_Types.TryGetValue(key, out found)) return found;
            foreach (string candidate in new[] { name, "UnityEngine." + name })
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(candidate);
                    if (t != null && baseType.IsAssignableFrom(t)) { found = t; break; }
                }
                if (found != null) break;
            }
            if (found != null) s_Types[key] = found;
            return found;
        }
    }
}
