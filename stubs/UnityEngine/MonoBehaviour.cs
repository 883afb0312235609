// Stand-in for Unity's MonoBehaviour: Awake, Start, Update and OnDestroy are called by name, as are
// Invoke and StartCoroutine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken;
        internal bool m_bStarted;

        internal object Call(string methodName, params object[] args)
        {
            MethodInfo mi = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return mi == null ? null : mi.Invoke(this, mi.GetParameters().Length == 0 ? null : args);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.m_listInvoke.Add(new Engine.Timer { m_mb = this, m_strMethod = methodName, m_fTime = time });
        }

        /// <summary>
        /// Runs to the first yield at once, then one step a frame, or after a WaitForSeconds.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            Engine.Timer t = new Engine.Timer { m_mb = this, m_e = Call(methodName) as IEnumerator };
            if (t.m_e != null && t.Step())
            {
                Engine.m_listCoroutine.Add(t);
            }
        }

        /// <summary>
        /// Scripts are copied with a fresh instance and their public value fields, as Unity
        /// serializes them.
        /// </summary>
        internal override Component Clone()
        {
            MonoBehaviour mb = (MonoBehaviour)System.Activator.CreateInstance(GetType());
            foreach (FieldInfo fi in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (fi.FieldType.IsValueType || fi.FieldType == typeof(string))
                {
                    fi.SetValue(mb, fi.GetValue(this));
                }
            }
            return mb;
        }
    }
}
