// Stand-in for the Unity engine's scene objects (UnityEngine): not the engine, only the members that
// LBNative, the demo scene and its example call, each doing what Unity does with them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool m_destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bIsNull = ReferenceEquals(b, null) || b.m_destroyed;
            if (aIsNull || bIsNull)
                return aIsNull && bIsNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.s_scene)
            {
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component component in go.m_components)
                {
                    if (type.IsInstanceOfType(component))
                        found.Add(component);
                }
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        // Scenes are never loaded here, so every object already lives on.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Only a GameObject can be passed here, because of the cast. Unity also accepts a
        /// component and returns the clone's component. Awake is not called on the cloned
        /// behaviours, as Unity would do for an active clone.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = (GameObject)original;
            GameObject clone = CloneHierarchy(source, null, clones);
            clone.name = source.name + "(Clone)";
            foreach (Object copy in clones.Values)
            {
                if (copy is Component && !(copy is Transform))
                    Relink(copy, clones);
            }
            return clone;
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            GameObject copy = new GameObject(source.name);
            copy.transform.SetParent(parent, false);
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            foreach (Component component in source.m_components)
            {
                if (component is Transform)
                    continue;
                Component twin = (Component)component.MemberwiseClone();
                copy.m_components.Add(twin);
                clones[component] = twin;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CloneHierarchy(source.transform.GetChild(i).gameObject, copy.transform, clones);
            }
            return copy;
        }

        // A field that pointed into the original points into the clone; listeners added at run time are not copied.
        static void Relink(Object copy, Dictionary<Object, Object> clones)
        {
            for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    Object twin;
                    if (value is Object && clones.TryGetValue((Object)value, out twin))
                        field.SetValue(copy, twin);
                    else if (value is UnityEvent)
                        field.SetValue(copy, Activator.CreateInstance(value.GetType()));
                }
            }
        }

        /// <summary>
        /// Destruction takes effect at once. Unity delays the actual destruction until after the
        /// current frame's update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (!ReferenceEquals(go, null))
            {
                go.transform.SetParent(null, false);
                go.LeaveScene(true);
            }
            else if (!ReferenceEquals(component, null))
            {
                component.m_gameObject.m_components.Remove(component);
                component.m_destroyed = true;
            }
            else if (!ReferenceEquals(obj, null))
                obj.m_destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_scene = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            s_scene.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// The name is compared as a whole. Unity also accepts a path with '/' and skips inactive
        /// objects.
        /// </summary>
        public static GameObject Find(string name)
        {
            return s_scene.Find(go => go.name == name);
        }

        /// <summary>
        /// Only Awake is called here. In Unity an enabled behaviour also gets OnEnable, and Start
        /// before its first frame; this code has no frame loop.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            Attach(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null))
                behaviour.Receive("Awake", null);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T)
                    return (T)(object)component;
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (!ReferenceEquals(behaviour, null))
                    received |= behaviour.Receive(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        void Attach(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
        }

        // Leaves the scene with its children: destroyed, or kept aside as an asset (a prefab).
        internal void LeaveScene(bool destroy)
        {
            s_scene.Remove(this);
            m_destroyed = destroy;
            foreach (Component component in m_components)
            {
                component.m_destroyed = destroy;
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.LeaveScene(destroy);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        Transform m_parent;
        readonly List<Transform> m_children = new List<Transform>();

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>
        /// worldPositionStays is ignored, since this Transform holds no position, rotation or
        /// scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!ReferenceEquals(m_parent, null))
                m_parent.m_children.Remove(this);
            m_parent = parent;
            if (!ReferenceEquals(parent, null))
                parent.m_children.Add(this);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        // Calls the method of that name, as Unity's messages do: one that takes no argument, or the value.
        internal bool Receive(string methodName, object value)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name != methodName || parameters.Length > 1
                        || (parameters.Length == 1 && value != null && !parameters[0].ParameterType.IsInstanceOfType(value)))
                        continue;
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, parameters.Length == 0 ? null : new object[] { value }, null);
                    return true;
                }
            }
            return false;
        }
    }
}
