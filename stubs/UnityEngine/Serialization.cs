// Stand-in for the Unity engine's serialization: which fields are serialized (public or [SerializeField]),
// Unity-like defaults, JsonUtility over System.Text.Json, Instantiate's deep clone, Resources.Load of JSON
// assets and prefabs, and the blank placeholders that fill unset inspector references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Uses reflection to choose which fields count as serialized, then walks those fields for four
    /// jobs: Unity-style defaults, JsonUtility reading and writing, Instantiate's field copy and
    /// placeholder filling. The field list for each type is cached in s_Fields. Object references
    /// are never recursed into: reading hands them to a resolver, copying passes them through a
    /// remap, and writing emits only an instance ID.
    /// </summary>
    internal static class Serialization
    {
        /// <summary>
        /// Nested serializable classes stop at this depth, which is shallower than Unity's limit of
        /// 10. Past it, reading keeps the current value and copying keeps structs but drops classes
        /// to null. Writing emits null.
        /// </summary>
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Serialized instance fields, base class first: public or [SerializeField], not readonly, not [NonSerialized].</summary>
        internal static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(t, out result)) return result;
            List<Type> chain = new List<Type>();
            for (Type type = t; type != null && type != typeof(Object) && type != typeof(object) && type != typeof(ValueType); type = type.BaseType) chain.Insert(0, type);
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type type in chain)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            result = list.ToArray();
            s_Fields[t] = result;
            return result;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            return IsSerializableStruct(t);
        }

        static bool IsElement(Type t) { return !t.IsArray && !IsList(t) && IsSerializable(t); }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>A [Serializable] class or struct of the game (not abstract, not generic, not a delegate).</summary>
        internal static bool IsSerializableStruct(Type t)
        {
            if (t.IsAbstract || t.IsGenericType || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.GetCustomAttribute<SerializableAttribute>(false) != null;
        }

        internal static bool IsObjectReference(Type t) { return typeof(Object).IsAssignableFrom(t); }

        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            // Like Unity's deserializer, a class without a parameterless constructor is made without running one.
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>Unity-like defaults: null strings become "", null arrays/lists empty, null [Serializable] classes new.</summary>
        internal static void InitDefaults(object o, int depth = 0)
        {
            if (depth > MaxDepth) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (IsObjectReference(t) || t.IsPrimitive || t.IsEnum) continue;
                object v = f.GetValue(o);
                if (t.IsValueType)
                {
                    if (IsSerializableStruct(t) && depth < MaxDepth)
                    {
                        InitDefaults(v, depth + 1);
                        f.SetValue(o, v);
                    }
                    continue;
                }
                if (v != null)
                {
                    if ((t.IsArray || IsList(t)) && depth < MaxDepth)
                    {
                        foreach (object item in (IEnumerable)v)
                        {
                            if (item != null && !item.GetType().IsValueType && IsSerializableStruct(item.GetType())) InitDefaults(item, depth + 1);
                        }
                    }
                    continue;
                }
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(o, Activator.CreateInstance(t));
                else if (depth < MaxDepth)
                {
                    object child = New(t);
                    InitDefaults(child, depth + 1);
                    f.SetValue(o, child);
                }
            }
        }

        #region Deep copy (Instantiate)

        /// <summary>Copies the serialized fields of src into dst; object references go through remap.</summary>
        internal static void CopyFields(object src, object dst, Func<Object, Object> remap, int depth = 0)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, remap, depth));
            }
        }

        static object Copy(object value, Type t, Func<Object, Object> remap, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return remap(o);
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (t.IsArray)
            {
                Array src = (Array)value;
                Type et = t.GetElementType();
                Array dst = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), et, remap, depth), i);
                return dst;
            }
            if (IsList(t))
            {
                IList src = (IList)value;
                Type et = t.GetGenericArguments()[0];
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in src) dst.Add(Copy(item, et, remap, depth));
                return dst;
            }
            if (depth >= MaxDepth) return t.IsValueType ? value : null;
            object copy = New(value.GetType());
            CopyFields(value, copy, remap, depth + 1);
            return copy;
        }

        #endregion

        #region JSON reading

        /// <summary>Resolves a string found where an object reference is expected.</summary>
        internal delegate Object RefResolver(Type fieldType, string text);

        internal static void ReadInto(object target, JsonElement obj, RefResolver resolve, int depth = 0)
        {
            if (obj.ValueKind != JsonValueKind.Object) return;
            FieldInfo[] fields = Fields(target.GetType());
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                FieldInfo f = Array.Find(fields, x => x.Name == p.Name);
                if (f == null || (p.Value.ValueKind == JsonValueKind.Null && !IsObjectReference(f.FieldType))) continue;
                f.SetValue(target, ReadValue(f.FieldType, p.Value, f.GetValue(target), resolve, depth));
            }
        }

        static object ReadValue(Type t, JsonElement e, object current, RefResolver resolve, int depth)
        {
            if (IsObjectReference(t))
            {
                if (e.ValueKind != JsonValueKind.String || resolve == null) return null;
                return resolve(t, e.GetString());
            }
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive)
            {
                if (t == typeof(long) && e.TryGetInt64(out long l)) return l;
                double d = e.GetDouble();
                if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(d, t);
                return Convert.ChangeType(Math.Round(d), t);
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                if (e.ValueKind != JsonValueKind.Array) return Array.CreateInstance(et, 0);
                Array a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) a.SetValue(ReadValue(et, item, null, resolve, depth), i++);
                return a;
            }
            if (IsList(t))
            {
                Type et = t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(t);
                if (e.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ReadValue(et, item, null, resolve, depth));
                }
                return list;
            }
            if (depth >= MaxDepth) return current;
            object o = New(t);
            ReadInto(o, e, resolve, depth + 1);
            return o;
        }

        #endregion

        #region JSON writing

        internal static string Write(object o)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    WriteObject(w, o, 0);
                }
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static void WriteObject(Utf8JsonWriter w, object o, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(o), depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (IsObjectReference(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", Object.Alive(v as Object) ? ((Object)v).GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t.IsArray || IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null)
                {
                    foreach (object item in (IEnumerable)v) WriteValue(w, et, item, depth);
                }
                w.WriteEndArray();
            }
            else if (depth >= MaxDepth) w.WriteNullValue();
            else
            {
                if (v == null) v = New(t);
                WriteObject(w, v, depth + 1);
            }
        }

        #endregion

        #region Placeholders

        const int PlaceholderDepth = 3;

        /// <summary>Fills unset GameObject/Component fields with a child object named after the field,
        /// carrying the field's component type, a few levels down.</summary>
        internal static void FillPlaceholders(Component c, int depth = 0)
        {
            // Unity leaves an unassigned reference null. This stub creates a child under the
            // component's own transform instead, except for abstract types other than Collider,
            // which stay null, and Collider, which becomes a BoxCollider.
            if (depth >= PlaceholderDepth || !Object.Alive(c)) return;
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                Type t = f.FieldType;
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) continue;
                if ((Object)f.GetValue(c) != null) continue;
                Type concrete = t;
                if (t == typeof(Collider)) concrete = typeof(BoxCollider);
                if (concrete.IsAbstract) continue;
                GameObject child = new GameObject(f.Name);
                child.transform.SetParent(c.transform, false);
                if (concrete == typeof(GameObject)) f.SetValue(c, child);
                else if (concrete == typeof(Transform)) f.SetValue(c, child.transform);
                else
                {
                    Component added = child.AddComponent(concrete);
                    // Blank stand-ins take no part in ray tests.
                    if (added is BoxCollider box) box.size = Vector3.zero;
                    f.SetValue(c, added);
                    FillPlaceholders(added, depth + 1);
                }
            }
        }

        #endregion
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return Serialization.Write(obj);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object o = Serialization.New(type);
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Serialization.ReadInto(o, doc.RootElement, null);
            }
            return o;
        }
    }

    /// <summary>Instantiate: deep clone of a GameObject hierarchy.</summary>
    internal static class Cloner
    {
        internal static GameObject Instantiate(GameObject src, Transform parent)
        {
            if (!Object.Alive(src)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            EngineLoop.BeginDefer();
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                GameObject clone = CloneTree(src, map, pairs);
                clone.name = src.name + "(Clone)";
                Func<Object, Object> remap = o => { Object mapped; return o != null && map.TryGetValue(o, out mapped) ? mapped : o; };
                foreach (KeyValuePair<Component, Component> pair in pairs) Serialization.CopyFields(pair.Key, pair.Value, remap);
                if (parent != null) clone.transform.SetParent(parent, false);
                else EngineLoop.AddRoot(clone);
                foreach (KeyValuePair<Component, Component> pair in pairs) EngineLoop.Activate(pair.Value);
                return clone;
            }
            finally
            {
                EngineLoop.EndDefer();
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.transform, dt = dst.transform;
            dt.CopyLocal(st);
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                EngineLoop.Register(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.m_Parent = dt;
                dt.m_Children.Add(childCopy.transform);
            }
            return dst;
        }
    }
}
