// Stand-in for the Unity engine's GameObject: components, activation (OnEnable/OnDisable), Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;

        /// <summary>
        /// Any int is accepted here, whereas Unity's layer setter logs an error for values outside
        /// 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (root) EngineLoop.AddRoot(this);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        /// <summary>Active along the parent chain, ignoring the prefab-asset flag.</summary>
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        internal bool IsAsset { get { return m_Transform.root.m_GameObject.m_IsAsset; } }

        /// <summary>A prefab asset (loaded by Resources.Load) is never active in the hierarchy.</summary>
        public bool activeInHierarchy { get { return !m_Destroyed && ActiveInTree && !IsAsset; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.RefreshTree(this);
        }

        #region Components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentSilently(componentType);
            EngineLoop.Activate(c);
            return c;
        }

        /// <summary>Creates the component (field initialisers run, Unity-like defaults set) without lifecycle calls.</summary>
        internal Component AddComponentSilently(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            // RequireComponent and DisallowMultipleComponent are not honoured here, so no required
            // component is added and duplicates are allowed; Unity adds the required components
            // and refuses a duplicate.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Serialization.InitDefaults(c);
            EngineLoop.Register(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>The first on this object or below it that is active along the parent chain.</summary>
        public T GetComponentInChildren<T>() { return (T)(object)FindInChildren(this, typeof(T)); }

        static Component FindInChildren(GameObject go, Type type)
        {
            if (go.ActiveInTree)
            {
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Component c = FindInChildren(child.m_GameObject, type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || ActiveInTree) CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components)
            {
                if (!c.m_Destroyed && c is T t) list.Add(t);
            }
            foreach (Transform child in go.m_Transform.m_Children) CollectInChildren(child.m_GameObject, includeInactive, list);
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the method (any visibility) on every MonoBehaviour of this object; nothing on an inactive object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && Messages.Send(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        #endregion

        #region Find

        /// <summary>An active loaded object by name (every caller passes a plain name, never a path).</summary>
        public static GameObject Find(string name)
        {
            // A name containing '/' is compared as a whole name here, whereas Unity treats it as a
            // path through the hierarchy.
            return (GameObject)FindActive(go => go.name == name ? go : null);
        }

        #endregion
    }
}
