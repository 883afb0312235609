/*
 * Drives the player's colour bottle from EasyTouch events, which are subscribed in Start and
 * removed in OnDestroy. Touch start plays the Stream particle system and marks the bottle as
 * pouring; touch up stops both; a drag moves the bottle. Update adds up idle time only while the
 * bottle is not pouring. It keeps the guide on Main_MouldController's current guide target and
 * shows it once three idle seconds have built up and a target exists.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// The colour bottle: pours while the finger is down and follows drags. Left idle, it shows a
/// guide on the first region that is not full.
/// </summary>
public class Main_ColorBottleController : MonoBehaviour
{
    ParticleSystem m_ps;
    Transform m_tfGuide;
    bool m_bPour = false;
    float m_fGuideCounter = 0;
    /// <summary>
    /// With 0.02 s frames, the guide appears after 150 idle frames. In this class, only
    /// ClearGuideCounter sets the count back to zero.
    /// </summary>
    float m_fGuideDelay = 3.0f;
    float m_speed = 0.01f;

    private void Start()
    {
        // Child 0 must be the particle object. The guide is instantiated afterwards, so it never
        // takes that slot.
        m_ps = transform.GetChild(0).GetComponent<ParticleSystem>();
        m_tfGuide = Instantiate(Resources.Load<Transform>("Prefabs/Guide"), transform);
        m_tfGuide.gameObject.SetActive(false);

        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchUp += OnTouchUp;
        EasyTouch.On_Drag += OnDrag;
    }

    private void OnDestroy()
    {
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        EasyTouch.On_Drag -= OnDrag;
    }

    private void Update()
    {
        if (!m_bPour)
        {
            m_fGuideCounter += Time.deltaTime;
        }
        Transform tfTarget = Main_MouldController._inst.GetGuideObj();
        m_tfGuide.gameObject.SetActive(m_fGuideCounter >= m_fGuideDelay && tfTarget);
        if (tfTarget)
        {
            m_tfGuide.position = tfTarget.position;
        }
    }

    void OnTouchStart(Gesture g)
    {
        m_bPour = true;
        m_ps.Play();
    }

    void OnTouchUp(Gesture g)
    {
        m_bPour = false;
        m_ps.Stop();
    }

    void OnDrag(Gesture g)
    {
        // A drag of 100 screen units moves the bottle one world unit. The z position stays fixed.
        transform.position += new Vector3(g.deltaPosition.x * m_speed, g.deltaPosition.y * m_speed, 0.0f);
    }

    public bool IsPour()
    {
        return m_bPour;
    }

    public void ClearGuideCounter()
    {
        m_fGuideCounter = 0;
    }
}
