// Stand-in for the Unity engine's Object (identity, destroyed-is-null comparison, Instantiate, Destroy,
// DontDestroyOnLoad, FindObjectOfType), ScriptableObject, the blank asset types and the inspector attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;

        internal int m_InstanceID = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public int GetInstanceID() { return m_InstanceID; }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = Alive(x), yAlive = Alive(y);
            if (!xAlive || !yAlive) return xAlive == yAlive;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return Alive(exists); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        #region Instantiate

        /// <summary>Every caller clones a GameObject (a prefab or a live object).</summary>
        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)(Object)Cloner.Instantiate(original as GameObject, parent); }

        #endregion

        #region Destroy

        /// <summary>Destroys at the end of the frame (OnDisable, OnDestroy, children too).</summary>
        public static void Destroy(Object obj)
        {
            if (!Alive(obj)) return;
            EngineLoop.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj)) return;
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>Marks the object's GameObject; only a root's mark counts when a scene is unloaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.m_DontDestroy = true;
        }

        #endregion

        #region Find

        /// <summary>First active loaded object (scene or DontDestroyOnLoad, never a prefab asset) of the type.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return FindActive(go => type.IsInstanceOfType(go) ? go : (Object)go.m_Components.Find(c => !c.m_Destroyed && type.IsInstanceOfType(c)));
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        /// <summary>Walks the active loaded objects depth first and returns the first answer of match that is not null.</summary>
        internal static Object FindActive(Func<GameObject, Object> match)
        {
            foreach (GameObject root in EngineLoop.Roots())
            {
                Object found = findActive(root, match);
                if (found != null) return found;
            }
            return null;
        }

        static Object findActive(GameObject go, Func<GameObject, Object> match)
        {
            if (!go.m_ActiveSelf) return null;
            Object found = match(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (found != null) break;
                found = findActive(child.m_GameObject, match);
            }
            return found;
        }

        #endregion
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>Blank placeholder asset.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>Blank placeholder asset.</summary>
    public class Texture : Object
    {
    }

    /// <summary>Blank placeholder asset.</summary>
    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height) { }
    }

    /// <summary>Blank placeholder asset.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Blank placeholder asset.</summary>
    public class Material : Object
    {
        public int renderQueue = 2000;
        public Vector2 mainTextureOffset;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
