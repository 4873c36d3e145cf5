// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Cube = 3
    }

    /// <summary>An object of the scene: a Transform (first component) and further components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            CreateComponent(typeof(Transform));
            EngineStandIn.Objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components)
                AddComponent(type);
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        /// <summary>
        /// This stub accepts any string; Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                var parent = transform.m_Parent;
                return m_ActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Activates or deactivates the object: OnEnable/OnDisable (and a first Awake) in its hierarchy.</summary>
        public void SetActive(bool value)
        {
            if (m_Destroyed || value == m_ActiveSelf)
                return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy)
                Activate(this, value);
        }

        /// <summary>Sends the lifecycle messages to a hierarchy whose activeInHierarchy just changed.</summary>
        internal static void Activate(GameObject go, bool active)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
                    continue;
                if (active)
                {
                    mb.Awaken();
                    if (mb.m_Enabled && go.activeInHierarchy)
                        mb.Enable();
                }
                else
                {
                    mb.Disable();
                    mb.StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf)
                    Activate(child.gameObject, active);
        }

        /// <summary>
        /// This stub matches only an exact name; Unity also accepts a slash-separated path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return EngineStandIn.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>A cube with its mesh and, as in Unity, its BoxCollider.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
            go.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
            return go;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component and those it requires (RequireComponent); Awake/OnEnable when active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
                return MakeRectTransform();
            if (componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("Cannot add a component of type " + componentType.Name + " to " + name);
                return null;
            }
            for (var t = componentType; t != null; t = t.BaseType)
                foreach (RequireComponent a in t.GetCustomAttributes(typeof(RequireComponent), false))
                    foreach (var required in new[] { a.m_Type0, a.m_Type1 })
                        if (required != null && GetComponent(required) == null)
                            AddComponent(required);
            var component = CreateComponent(componentType);
            if (component is MonoBehaviour mb && activeInHierarchy)
            {
                mb.Awaken();
                if (mb.m_Enabled && !mb.m_Destroyed && activeInHierarchy)
                    mb.Enable();
            }
            return component;
        }

        internal Component CreateComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        /// <summary>Turns the Transform into a RectTransform, keeping parent, children and pose.</summary>
        internal RectTransform MakeRectTransform()
        {
            var old = transform;
            if (old is RectTransform rect)
                return rect;
            rect = new RectTransform { m_GameObject = this };
            rect.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rect;
            foreach (var child in old.m_Children)
            {
                child.m_Parent = rect;
                rect.m_Children.Add(child);
            }
            old.CopyPoseTo(rect);
            m_Components[0] = rect;
            old.m_Destroyed = true;
            return rect;
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object that has it (private too).</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var mb in m_Components.OfType<MonoBehaviour>().ToArray())
                mb.Send(methodName, value);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return m_Components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return m_Components.Where(typeof(T).IsInstanceOfType).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return m_Components.Where(type.IsInstanceOfType).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        /// <summary>This object's and its descendants' components, depth first; inactive objects only if asked.</summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            if (includeInactive || activeInHierarchy)
                Collect(this, type, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            found.AddRange(go.m_Components.Where(type.IsInstanceOfType));
            foreach (var child in go.transform.m_Children)
                if (includeInactive || child.gameObject.m_ActiveSelf)
                    Collect(child.gameObject, type, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (var t = transform; t != null; t = t.m_Parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }
    }
}
