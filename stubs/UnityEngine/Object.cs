// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of engine objects. A destroyed object compares equal to null, as in Unity.</summary>
    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && m_Destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the current frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !EngineStandIn.PendingDestroy.Contains(obj))
                EngineStandIn.PendingDestroy.Add(obj);
        }

        /// <summary>Nothing to do: the stand-in has one scene, and no scene load destroys objects.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal static void DestroyNow(Object obj)
        {
            // A Transform is ignored here with no message, while Unity logs an error and keeps it.
            // A component that another component on the object requires is removed anyway, while
            // Unity refuses with an error.
            if (IsNull(obj))
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    GameObject.Activate(go, false);
                DestroyTree(go);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Disable();
                    mb.Dispose();
                }
                c.m_GameObject?.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else if (!(obj is Transform))
                obj.m_Destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb)
                    mb.Dispose();
            foreach (var child in go.transform.m_Children.ToArray())
                DestroyTree(child.gameObject);
            foreach (var c in go.m_Components)
                c.m_Destroyed = true;
            go.m_Destroyed = true;
            EngineStandIn.Objects.Remove(go);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>The GameObjects and components of the given type on objects active in the hierarchy.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineStandIn.Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                found.AddRange(go.m_Components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Copies the whole hierarchy of a GameObject (or of a component's GameObject, returning the copy of the
        /// component): serialized fields are copied, references into the copied hierarchy point to the copies,
        /// UnityEvents start empty. Awake and OnEnable run once the copy is complete.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null)
                return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, map, 0);
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            if (copy.activeSelf)
                GameObject.Activate(copy, true);
            return map[original];
        }

        private static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.m_ActiveSelf = source.activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            if (source.transform is RectTransform)
                copy.MakeRectTransform();
            source.transform.CopyPoseTo(copy.transform);
            map[source.transform] = copy.transform;
            foreach (var c in source.m_Components)
            {
                if (c is Transform)
                    continue;
                var cc = copy.CreateComponent(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)cc).m_Enabled = b.m_Enabled;
                map[c] = cc;
            }
            foreach (var child in source.transform.m_Children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        private static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (var t = from.GetType(); t != null && Array.IndexOf(engineBases, t) < 0 && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !engineType)
                        continue;
                    if (!f.IsPublic && !engineType && !f.CustomAttributes.Any(a => a.AttributeType.Name == "SerializeField"))
                        continue;
                    object value;
                    if (TryCopyValue(f.GetValue(from), map, depth, out value))
                        f.SetValue(to, value);
                }
            }
        }

        /// <summary>Copies a value the way Unity serializes it; false for what Unity does not serialize.</summary>
        private static bool TryCopyValue(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            // Any struct value is copied as it stands, while Unity copies a custom struct only
            // when its type is marked Serializable and otherwise leaves the copy's own value.
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            if (value is Object o)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                    copy = mapped;
                return true;
            }
            var type = value.GetType();
            // The copy gets a new event with no listeners, while Unity copies the persistent
            // listeners set in the Inspector and drops only those added at runtime.
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                copy = Activator.CreateInstance(type, true);
                return true;
            }
            if (depth > 7)
                return false;
            if (value is Array array)
            {
                var newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (TryCopyValue(array.GetValue(i), map, depth + 1, out var item))
                        newArray.SetValue(item, i);
                copy = newArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                    list.Add(TryCopyValue(element, map, depth + 1, out var item) ? item : null);
                copy = list;
                return true;
            }
            if (type.IsSerializable && !(value is Delegate) && !(type.Namespace ?? "").StartsWith("System") && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
