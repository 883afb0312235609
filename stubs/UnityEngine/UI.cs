// Stand-in for Unity's UI, event and scene-loading modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> m_listAction = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_listAction.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction act in m_listAction.ToArray())
            {
                act();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The load happens at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : Behaviour
    {
        static Material m_mtDefault = new Material { name = "Default UI Material" };
        Material m_material;
        public Sprite overrideSprite;
        public Color color = new Color(1, 1, 1);

        public Material material
        {
            get { return m_material ?? m_mtDefault; }
            set { m_material = value; }
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        /// <summary>
        /// Runtime listeners are not copied with the prefab.
        /// </summary>
        internal override Component Clone()
        {
            Button btn = (Button)base.Clone();
            btn.onClick = new UnityEvent();
            return btn;
        }
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// The value is a plain field with no clamping, whereas Unity's Slider keeps it between its
        /// minimum and maximum.
        /// </summary>
        public float value;
        public float maxValue = 1;
    }
}
