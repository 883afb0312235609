/*
 * Makes one piece of a mould layer fill with liquid while a pouring bottle's particles hit it.
 * Start finds a matching visual mesh by name and uses that mesh's height as the full mark. Each
 * collision raises the `_Value` float on the mesh's material and scales this piece's Y to match.
 * The same increment is added to the mould progress slider. Once the current layer meets
 * Main_MouldController's advance rule, pour time is counted toward moving up a layer. A full piece
 * stops rising and plays a one-time finish effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class Main_Liquid : MonoBehaviour {

    public string _ColorName;

    Material m_mtMapping;
    float m_minLiquid;
    float m_maxLiquid;
    Transform m_tfMapping;
    /// <summary>
    /// Fill rate in shader units per second. Each collision resets it to 0.4 for bottles that
    /// LevelManager reports as mini, otherwise to 0.8.
    /// </summary>
    float m_fSpeed = 1.0f;
    bool m_bShowDryer = false;
    float m_fLayerDelayCounter = 0;
    bool m_bPlaySound = false;

    private void Start()
    {
        // The visual mesh is looked up three parents up, under Liquid/Layer, by this piece's own
        // name, so collider pieces and visual pieces must share names.
        m_tfMapping = transform.parent.parent.parent.Find("Liquid/Layer/" + name);
        m_mtMapping = m_tfMapping.GetComponent<MeshRenderer>().material;
        if (_ColorName != "" )
        {
            m_mtMapping.SetColor("_Color", Main_GameManager._inst.m_colorManager.GetColor(_ColorName));
        }

        m_maxLiquid = m_tfMapping.GetComponent<MeshRenderer>().bounds.size.y;
        // Fill starts just below zero, and `_Value` then rises toward m_maxLiquid, the mapping
        // mesh's world height.
        m_minLiquid = -0.011f;
        m_mtMapping.SetFloat("_Value", m_minLiquid);
    }

    public Transform GetMapping()
    {
        return m_tfMapping;
    }

    private List<ParticleSystem.Particle> listParticle = new List<ParticleSystem.Particle>();
    private Vector3 m_vtLastPoint = Vector3.zero;

    void OnParticleCollision(GameObject other)
    {
        // Hits only count while the bottle's controller reports that it is pouring.
        if(!other.transform.parent.GetComponent<Main_ColorBottleController>().IsPour())
        {
            return;
        }
        if(LevelManager._Inst.IsMini(other.gameObject.transform.parent.name))
        {
            m_fSpeed = 0.4f;
        }
        else
        {
            m_fSpeed = 0.8f;
        }
        var ps = other.GetComponent<ParticleSystem>();
        // The first particle that entered the trigger places the ripple and is kept as the spot
        // where the finish firework appears.
        ps.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, listParticle);
        if (listParticle.Count > 0)
        {
            ParticleSystem.Particle p = listParticle[0];
            Main_GameManager._inst.ShowRipple(p.position);
            m_vtLastPoint = p.position;
        }

        ParticleSystem.MainModule pmm = ps.main;
        Color cl = pmm.startColor.color;
        // The liquid takes the particle system's start color, forced to be opaque.
        cl.a = 1.0f;
        LiquidUp(m_fSpeed, cl);

        if (Main_MouldController._inst.CanSetLiquidNextStep())
        {
            if (!Main_MouldController._inst.IsLiquidStepFinished())
            {
                // Pour time is accumulated across collision callbacks on this piece, and once it
                // reaches 2 seconds the mould is stepped up one layer.
                m_fLayerDelayCounter += Time.deltaTime;
                if (m_fLayerDelayCounter >= 2)
                {
                    Main_MouldController._inst.SetLiquidStep(Main_MouldController._inst.GetCurrentLiquidStep() + 1);
                }
            }
            else
            {
                if (!m_bShowDryer)
                {
                    // The flag limits the dryer button to one call per piece once the top layer
                    // qualifies.
                    m_bShowDryer = true;
                    Main_GameManager._inst.SetDryerBtn();
                }
            }
        }
    }

    void LiquidUp(float fSpeed, Color cl)
    {
        if(!IsFull())
        {
            m_mtMapping.SetColor("_Color", cl);

            // At speed 0.8 and 60 fps, each call adds about 0.013. The progress slider gets the
            // same amount, so its max is the sum of all piece heights.
            float fOffset = Time.deltaTime * fSpeed;
            float val = fOffset + m_mtMapping.GetFloat("_Value");
            m_mtMapping.SetFloat("_Value", val);
            m_mtMapping.SetFloat("_AlphaScale", 0.5f);

            UpCollider(val);

            Main_MouldController._inst.m_progress.value += fOffset;

            Transform guide = Main_GameManager._inst.GetCurrentBottle();
            if(guide)
            {
                guide.GetComponent<Main_ColorBottleController>().ClearGuideCounter();
            }
        }
        else
        {
            // Reached only after the piece is full. The flag limits the finish sound, firework and
            // emoji to once per piece.
            if (!m_bPlaySound)
            {
                m_bPlaySound = true;
                G_SoundManager._Inst.PlaySound("StepFinish");
                Transform fw = Instantiate(Resources.Load<Transform>("Prefabs/MiniFirework"), GameObject.Find("Containers/Firework").transform);
                fw.position = m_vtLastPoint;

                Main_GameManager._inst.ShowEmoji();
            }
        }
    }

    void UpCollider(float val)
    {
        // The ratio of fill to height becomes the Y scale: a val of 0.5 with a max of 2 gives a
        // scale of 0.25.
        val /= m_maxLiquid;
        Vector3 v3Local = transform.localScale;
        transform.localScale = new Vector3(v3Local.x, val, v3Local.z);
    }

    public bool HasLiquid()
    {
        // A piece counts as having liquid once it is at least half its height.
        if(m_mtMapping.GetFloat("_Value") >= m_maxLiquid * 0.5f)
        {
            return true;
        }
        return false;
    }

    public bool IsFull()
    {
        if (m_mtMapping.GetFloat("_Value") >= m_maxLiquid)
        {
            return true;
        }
        return false;
    }

    public float GetMax()
    {
        return m_maxLiquid;
    }
}
