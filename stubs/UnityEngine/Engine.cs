// Stand-in for the Unity player loop: the host's side of the engine (frames, scenes, prefabs, and
// the lines the engine would show as sound, vibration or a scene load).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour m_mb;
            public string m_strMethod;
            public float m_fTime;
            public IEnumerator m_e;

            public bool Step()
            {
                if (!m_e.MoveNext())
                {
                    return false;
                }
                // Any yield other than WaitForSeconds holds the coroutine for one frame, nested
                // coroutines included, whereas Unity waits for a yielded nested coroutine to
                // finish.
                m_fTime = m_e.Current is WaitForSeconds w ? w.m_fSeconds : 0;
                return true;
            }
        }

        internal static List<GameObject> m_listRoot = new List<GameObject>();
        internal static List<MonoBehaviour> m_listBehaviour = new List<MonoBehaviour>();
        internal static List<Timer> m_listInvoke = new List<Timer>();
        internal static List<Timer> m_listCoroutine = new List<Timer>();
        internal static List<Func<float, bool>> m_listTween = new List<Func<float, bool>>();
        internal static Dictionary<string, GameObject> m_dicPrefab = new Dictionary<string, GameObject>();
        internal static HashSet<KeyCode> m_setKey = new HashSet<KeyCode>();
        static string m_strScene;

        /// <summary>
        /// Where sounds, vibrations, scene loads and ads are told.
        /// </summary>
        public static Action<string> OnLog = Console.WriteLine;
        /// <summary>
        /// Builds the named scene's objects.
        /// </summary>
        public static Action<string> OnBuildScene;
        public static bool bQuit;

        internal static void Log(string strLine)
        {
            OnLog(strLine);
        }

        internal static void LoadScene(string strName)
        {
            m_strScene = strName;
        }

        /// <summary>
        /// Destroys every object, prefabs included, and forgets timers and tweens.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in m_listRoot.ToArray())
            {
                Object.Destroy(go);
            }
            m_listRoot.Clear();
            m_listBehaviour.Clear();
            m_listInvoke.Clear();
            m_listCoroutine.Clear();
            m_listTween.Clear();
            m_dicPrefab.Clear();
            m_setKey.Clear();
            m_strScene = null;
            bQuit = false;
        }

        /// <summary>
        /// A prefab that Resources.Load finds under path; it is outside the scene.
        /// </summary>
        public static GameObject Prefab(string path, params Type[] components)
        {
            GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
            go.m_bPrefab = true;
            m_listRoot.Remove(go);
            m_dicPrefab[path] = go;
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        public static void Key(KeyCode key, bool bDown)
        {
            if (bDown)
            {
                m_setKey.Add(key);
            }
            else
            {
                m_setKey.Remove(key);
            }
        }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_listComponent.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_bAwoken && !mb.m_bDestroyed)
                {
                    mb.m_bAwoken = true;
                    // OnEnable and OnDisable are never called in this stub, unlike Unity, which
                    // calls them as scripts are enabled, activated or disabled.
                    mb.Call("Awake");
                }
            }
            foreach (Transform tf in go.transform)
            {
                Wake(tf.gameObject);
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb && mb.m_bAwoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            if (m_strScene != null)
            {
                string strScene = m_strScene;
                m_strScene = null;
                foreach (GameObject go in m_listRoot.ToArray())
                {
                    if (!go.m_bKeep)
                    {
                        Object.Destroy(go);
                    }
                }
                Log("scene " + strScene);
                OnBuildScene(strScene);
            }
            m_listBehaviour.RemoveAll(mb => !mb);
            for (bool bStarted = true; bStarted;)
            {
                bStarted = false;
                foreach (MonoBehaviour mb in m_listBehaviour.ToArray())
                {
                    if (!mb.m_bStarted && Runs(mb))
                    {
                        mb.m_bStarted = true;
                        bStarted = true;
                        mb.Call("Start");
                    }
                }
            }
            foreach (MonoBehaviour mb in m_listBehaviour.ToArray())
            {
                if (mb.m_bStarted && Runs(mb))
                {
                    mb.Call("Update");
                }
            }
            foreach (Timer t in m_listInvoke.ToArray())
            {
                t.m_fTime -= dt;
                if (t.m_fTime <= 0)
                {
                    m_listInvoke.Remove(t);
                    if (t.m_mb)
                    {
                        t.m_mb.Call(t.m_strMethod);
                    }
                }
            }
            // A coroutine ends with its behaviour, and a WaitForSeconds holds it that long.
            foreach (Timer t in m_listCoroutine.ToArray())
            {
                t.m_fTime -= dt;
                // Deactivating the object does not stop a coroutine here; only destroying its
                // behaviour does, while Unity stops the coroutines of a deactivated object.
                if (!t.m_mb || (t.m_fTime <= 0 && !t.Step()))
                {
                    m_listCoroutine.Remove(t);
                }
            }
            foreach (Func<float, bool> step in m_listTween.ToArray())
            {
                if (step(dt))
                {
                    m_listTween.Remove(step);
                }
            }
        }
    }
}
