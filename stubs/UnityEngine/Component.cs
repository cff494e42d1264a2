// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: lifecycle (Awake, OnEnable, Start,
// OnDisable, OnDestroy), enabled, coroutines and Invoke timers. The loop itself is in EngineLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.m_Transform; } }

        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool m_IsOn;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Refresh();
            }
        }

        /// <summary>Brings the on/off state in line with enabled and activeInHierarchy.</summary>
        internal virtual void Refresh()
        {
            if (m_Destroyed) return;
            bool on = m_Enabled && m_GameObject.activeInHierarchy;
            if (on != m_IsOn)
            {
                m_IsOn = on;
                OnSwitched(on);
            }
        }

        internal void SwitchOff()
        {
            if (!m_IsOn) return;
            m_IsOn = false;
            OnSwitched(false);
        }

        internal virtual void OnSwitched(bool on) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        internal override void Refresh()
        {
            if (m_Destroyed) return;
            GameObject go = m_GameObject;
            if (!go.activeInHierarchy)
            {
                SwitchOff();
                EngineLoop.StopCoroutines(this, null);
                return;
            }
            if (!m_Awoken)
            {
                if (EngineLoop.Deferring)
                {
                    EngineLoop.Defer(this);
                    return;
                }
                m_Awoken = true;
                Messages.Call(this, Messages.For(GetType()).Awake);
                if (m_Destroyed || !go.activeInHierarchy) return;
            }
            base.Refresh();
        }

        internal override void OnSwitched(bool on)
        {
            Messages.Call(this, on ? Messages.For(GetType()).OnEnable : Messages.For(GetType()).OnDisable);
        }

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

        /// <summary>
        /// Only a method with no parameters is found, so a coroutine method that takes an argument
        /// logs the error below; Unity also has an overload that passes one value to the method.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Messages.Call(this, Messages.Find(GetType(), methodName, false, null)) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutine(routine); }

        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.m_Root == routine); }

        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName); }

        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null); }

        #endregion

        #region Invoke

        public void Invoke(string methodName, float time) { EngineLoop.AddTimer(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddTimer(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { EngineLoop.CancelTimers(this, methodName); }

        public bool IsInvoking(string methodName) { return EngineLoop.HasTimer(this, methodName); }

        #endregion
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>A running coroutine: the handle StopCoroutine takes.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal object m_Wait;
        internal int m_WaitFrame;
        internal double m_WaitUntil;

        internal Coroutine() { }
    }

    /// <summary>
    /// Only isDone exists here, while Unity's AsyncOperation also has progress,
    /// allowSceneActivation and a completed event; yielding one from a coroutine does not wait for
    /// it to finish (see Ready in EngineLoop).
    /// </summary>
    public class AsyncOperation
    {
        internal bool m_Done;
        internal int m_FramesLeft;
        public bool isDone { get { return m_Done; } }
    }
}
