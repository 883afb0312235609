// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform), not the
// engine itself: a destroyed object equals null, Find follows Unity's rules, Instantiate clones.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_bDestroyed;
        string m_strName;

        public virtual string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_bDestroyed;
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
            {
                return !Alive(a) && !Alive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return this == o as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject goOriginal = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject go = goOriginal.Clone(parent);
            Engine.Wake(go);
            if (original is GameObject)
            {
                return go as T;
            }
            return (T)(Object)go.m_listComponent[goOriginal.m_listComponent.IndexOf((Component)(Object)original)];
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, including removal from the parent and OnDestroy,
            // whereas Unity defers Destroy until after the current frame's Update loop.
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform tf in go.transform)
                {
                    Destroy(tf.gameObject);
                }
                foreach (Component c in go.m_listComponent.ToArray())
                {
                    Destroy(c);
                }
                go.transform.Detach();
                Engine.m_listRoot.Remove(go);
            }
            else if (obj is Component c)
            {
                // A Transform is removed here like any other component, where Unity refuses to
                // destroy one.
                c.gameObject.m_listComponent.Remove(c);
                if (c is MonoBehaviour mb && mb.m_bAwoken)
                {
                    mb.Call("OnDestroy");
                }
            }
            obj.m_bDestroyed = true;
        }

        /// <summary>
        /// Only a GameObject is accepted here; Unity also takes a component and keeps that
        /// component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).m_bKeep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_listComponent = new List<Component>();
        internal bool m_bActive = true;
        internal bool m_bPrefab;
        internal bool m_bKeep;

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Component types other than RectTransform are not added by this constructor, unlike
            // Unity's, which adds every listed component.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.m_gameObject = this;
            m_listComponent.Add(transform);
            Engine.m_listRoot.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_bActive; }
        }

        public bool activeInHierarchy
        {
            get { return m_bActive && !m_bPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_bActive = value;
            Engine.Wake(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.m_gameObject = this;
            m_listComponent.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.m_listBehaviour.Add(mb);
            }
            Engine.Wake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_listComponent)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            if (activeInHierarchy)
            {
                foreach (Component c in m_listComponent)
                {
                    if (c is T t)
                    {
                        list.Add(t);
                    }
                }
                foreach (Transform tf in transform)
                {
                    list.AddRange(tf.gameObject.GetComponentsInChildren<T>());
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Delivers a message such as OnCollisionEnter to every script on this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_listComponent.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_bAwoken)
                {
                    // A script without the method is skipped silently here, while Unity's
                    // SendMessage by default reports an error when nothing receives the message.
                    mb.Call(methodName, value);
                }
            }
        }

        /// <summary>
        /// Active objects only, along a path that starts at a root.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The first segment is matched against roots only, so a leading slash never matches
            // here, while Unity also finds a plain name or relative path on nested objects and
            // reads a leading slash as the root.
            string[] arr = name.Split('/');
            foreach (GameObject go in Engine.m_listRoot.ToArray())
            {
                if (go.m_bActive && go.name == arr[0])
                {
                    Transform tf = go.transform.Find(arr, 1, true);
                    if (tf)
                    {
                        return tf.gameObject;
                    }
                }
            }
            return null;
        }

        internal GameObject Clone(Transform parent)
        {
            // The copy keeps the original's name, where Unity appends (Clone) to it.
            GameObject go = new GameObject(name);
            go.m_bActive = m_bActive;
            go.m_listComponent.Clear();
            go.transform = (Transform)transform.Clone();
            foreach (Component c in m_listComponent)
            {
                Component copy = c == transform ? go.transform : c.Clone();
                copy.m_gameObject = go;
                go.m_listComponent.Add(copy);
            }
            go.transform.m_listChild = new List<Transform>();
            go.transform.m_parent = null;
            go.transform.SetParent(parent);
            foreach (Transform tf in transform)
            {
                tf.gameObject.Clone(go.transform);
            }
            // Scripts are listed children first, so children's Start runs before their parents'.
            foreach (Component c in go.m_listComponent)
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.m_listBehaviour.Add(mb);
                }
            }
            return go;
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

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }

        internal virtual Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            c.m_bDestroyed = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_listChild = new List<Transform>();
        /// <summary>
        /// Position is a plain field here and does not follow the parent, while in Unity a child's
        /// world position moves with its parents.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
        }

        public int childCount
        {
            get { return m_listChild.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_listChild[index];
        }

        public void SetParent(Transform p)
        {
            Detach();
            Engine.m_listRoot.Remove(gameObject);
            m_parent = p;
            if (p == null)
            {
                Engine.m_listRoot.Add(gameObject);
            }
            else
            {
                p.m_listChild.Add(this);
            }
        }

        internal void Detach()
        {
            if (m_parent != null)
            {
                m_parent.m_listChild.Remove(this);
            }
        }

        /// <summary>
        /// Inactive children too; where several children share a segment's name, each is tried.
        /// </summary>
        public Transform Find(string n)
        {
            return Find(n.Split('/'), 0, false);
        }

        internal Transform Find(string[] arr, int i, bool bActiveOnly)
        {
            if (i == arr.Length)
            {
                return this;
            }
            foreach (Transform tf in m_listChild)
            {
                if (tf.name == arr[i] && (!bActiveOnly || tf.gameObject.m_bActive))
                {
                    Transform res = tf.Find(arr, i + 1, bActiveOnly);
                    if (res)
                    {
                        return res;
                    }
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return m_listChild.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
