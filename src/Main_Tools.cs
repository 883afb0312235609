/*
 * Makes a tool piece that the player drags in X and Y. On release within one unit of the reminder
 * slot of the same name, it snaps into place, plays a sound and vibration, and stops listening for
 * input. It then asks the mould for the next tool, and when none remains, the Done button is
 * shown.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class Main_Tools : MonoBehaviour
{
    Transform m_target;
    bool m_bSet = false;
    float m_speed = 0.01f;

    private void Start()
    {
        GameObject goMould = GameObject.Find("Containers/Mould");
        if (goMould)
        {
            m_target = goMould.transform.GetChild(0).Find("ToolsReminder").Find(name);
        }

        // These are static EasyTouch events, so unsubscribing on snap and on destroy stops a
        // placed tool from following later drags.
        EasyTouch.On_TouchUp += OnTouchUp;
        EasyTouch.On_Drag += OnDrag;
    }

    void ReleaseTouch()
    {
        EasyTouch.On_TouchUp -= OnTouchUp;
        EasyTouch.On_Drag -= OnDrag;
    }

    private void OnDestroy()
    {
        ReleaseTouch();
    }

    void OnTouchUp(Gesture g)
    {
        // The snap radius is one world unit from the slot.
        if(m_target && Vector3.Distance(m_target.position, transform.position) <= 1.0f)
        {
            transform.position = m_target.position;
            m_bSet = true;
            G_SoundManager._Inst.PlaySound("Attach");
            G_SoundManager._Inst.Vibrate();
            ReleaseTouch();
            if(!Main_MouldController._inst.SetToolsReminder())
            {
                Main_GameManager._inst.SetDoneBtn();
            }
        }
    }

    void OnDrag(Gesture g)
    {
        // Each touch pixel moves the tool 0.01 units.
        transform.position += new Vector3(g.deltaPosition.x * m_speed, g.deltaPosition.y * m_speed, 0.0f);
    }
}
