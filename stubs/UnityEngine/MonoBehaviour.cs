// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A part of a GameObject; the GetComponent family forwards to the GameObject.</summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set
            {
                if (m_GameObject != null)
                    m_GameObject.name = value;
                else
                    base.name = value;
            }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return m_GameObject.GetComponentInParent(type); }
    }

    /// <summary>A component that can be enabled; a MonoBehaviour gets OnEnable/OnDisable when this changes.</summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_GameObject != null && !m_Destroyed && m_GameObject.activeInHierarchy)
                {
                    if (value)
                        mb.Enable();
                    else
                        mb.Disable();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// A game script. Its messages (Awake, OnEnable, Start, Update, ...) are found by name, private ones and those
    /// of base classes included, and called by the GameObject and by EngineStandIn.RunFrame.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal bool m_Awoken;
        internal bool m_Started;
        private bool m_EnableSent;

        internal void Awaken()
        {
            if (m_Awoken)
                return;
            m_Awoken = true;
            Send("Awake");
        }

        internal void Enable()
        {
            if (m_EnableSent || !m_Awoken)
                return;
            m_EnableSent = true;
            Send("OnEnable");
        }

        internal void Disable()
        {
            if (!m_EnableSent)
                return;
            m_EnableSent = false;
            Send("OnDisable");
        }

        internal void Dispose()
        {
            StopAllCoroutines();
            if (m_Awoken)
                Send("OnDestroy");
        }

        /// <summary>Calls the named message if this script declares it; exceptions are logged, as in Unity.</summary>
        internal void Send(string message, params object[] args)
        {
            var key = (GetType(), message, args.Length);
            MethodInfo method;
            lock (messages)
            {
                if (!messages.TryGetValue(key, out method))
                {
                    for (var t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.Name == message && m.GetParameters().Length == args.Length)
                            {
                                method = m;
                                break;
                            }
                    messages[key] = method;
                }
            }
            if (method == null)
                return;
            try
            {
                var result = method.Invoke(this, args);
                // This stub starts a coroutine for any message whose method returns an
                // IEnumerator; Unity does this for Start and some event messages, but not for
                // Update, where it reports an error instead.
                if (result is IEnumerator routine && m_GameObject != null)
                    StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Runs the routine up to its first yield now, then on the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new ArgumentNullException("routine");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            EngineStandIn.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
                routine.m_Done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in EngineStandIn.Coroutines)
                if (co.m_Owner == this)
                    co.m_Done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>A running routine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal bool m_EndOfFrame;
        private int steppedFrame;
        private float waitUntil;
        private Coroutine waitFor;
        private AsyncOperation waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (m_Owner.m_Destroyed)
                m_Done = true;
            if (m_Done)
                return false;
            if (waitFor != null)
                return waitFor.m_Done;
            if (waitOperation != null)
                return waitOperation.isDone;
            return (m_EndOfFrame || steppedFrame < EngineStandIn.FrameCount) && Time.time >= waitUntil;
        }

        internal void Step()
        {
            steppedFrame = EngineStandIn.FrameCount;
            waitFor = null;
            waitOperation = null;
            waitUntil = 0f;
            m_EndOfFrame = false;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (m_Done)
                    return;
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.m_Done)
                            continue;
                        waitFor = other;
                        return;
                    case AsyncOperation operation:
                        if (operation.isDone)
                            continue;
                        waitOperation = operation;
                        return;
                    case WaitForSeconds wait:
                        waitUntil = Time.time + wait.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        m_EndOfFrame = true;
                        return;
                    default:
                        return;
                }
            }
            m_Done = true;
            foreach (var waiting in EngineStandIn.Coroutines.ToArray())
                if (waiting.waitFor == this && !waiting.m_Done)
                    waiting.Step();
        }
    }
}
