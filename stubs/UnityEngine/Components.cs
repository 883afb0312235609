// Stand-in for the Unity engine's built-in components (rendering, physics, particles, audio,
// animation) and for its bridge to Android's Java side.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MeshRenderer : Component
    {
        public Material material = new Material();
        public Bounds bounds;

        internal override Component Clone()
        {
            MeshRenderer mr = (MeshRenderer)base.Clone();
            mr.material = material.Copy();
            return mr;
        }
    }

    public class MeshCollider : Behaviour
    {
        public bool convex = true;
    }

    public class Rigidbody : Component
    {
    }

    public class Collision
    {
        public Transform transform;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> m_dicBool = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            m_dicBool[name] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Engine.Log("sound " + clip.name);
        }
    }

    public enum ParticleSystemTriggerEventType
    {
        Enter
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient { color = color };
            }
        }

        public class MainModule
        {
            public MinMaxGradient startColor;
        }

        MainModule m_main = new MainModule();
        bool m_bPlaying;

        public MainModule main
        {
            get { return m_main; }
        }

        public void Play()
        {
            m_bPlaying = true;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }

        /// <summary>
        /// While playing, one particle enters at the stream's position.
        /// </summary>
        public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            particles.Clear();
            if (m_bPlaying)
            {
                particles.Add(new Particle { position = transform.position });
            }
            return particles.Count;
        }

        internal override Component Clone()
        {
            ParticleSystem ps = (ParticleSystem)base.Clone();
            ps.m_main = new MainModule { startColor = m_main.startColor };
            return ps;
        }
    }

    /// <summary>
    /// The Java side is not here: each call goes to OnCall, where a test may play that side.
    /// </summary>
    public class AndroidJavaObject
    {
        public Action<string, object[]> OnCall = (methodName, args) => { };

        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
            OnCall(methodName, args);
        }
    }

    /// <summary>
    /// The Java side calls back through Invoke, which runs the proxy's method of that name.
    /// </summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName).Invoke(this, args);
            return null;
        }
    }
}
