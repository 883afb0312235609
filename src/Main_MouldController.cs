/*
 * Controls a mould made of liquid layers, and registers itself as a static instance in Awake.
 * Start finds the named children, hides the liquid reminders and records the mould's height. It
 * also sets the progress slider's max and stores each liquid mesh's color. LiquidCollider holds
 * one child per layer, each with Main_Liquid pieces, and only the current step's layer has enabled
 * colliders. A lower layer advances when all its pieces are full; the top layer only needs each
 * piece half full. Landing on WallBottom removes physics and then resets step 0. SetToolsReminder
 * shows the tool slots one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Main_MouldController : MonoBehaviour
{
    Transform m_tfMould;
    Transform m_tfLiquid;
    Transform m_tfLiquidCollider;
    Transform m_tfLiquidReminder;
    Transform m_tfToolsReminder;
    [HideInInspector] public Slider m_progress;
    float m_fH;
    int m_iCurrentLiquidStep = 0;
    /// <summary>
    /// Assigned in Awake, so Main_Liquid, Main_Tools and the panels can reach it from their Start
    /// or later.
    /// </summary>
    public static Main_MouldController _inst;
    bool m_bDisPhysics = false;
    /// <summary>
    /// Filled in Start with the `_Color` of every mesh under Liquid, layer by layer, in child
    /// order.
    /// </summary>
    [HideInInspector] public List<Color> m_listColorRef = new List<Color>();

    private void Awake()
    {
        _inst = this;
    }

    void Start()
    {
        InitObjs();
        SetLiquidLayerReminder(0);
        // Mould height, measured after InitObjs. It is also the Y position given to spawned tools.
        m_fH = m_tfMould.GetComponent<MeshRenderer>().bounds.size.y;
        InitProgress();
        ObtainColorRef();
    }

    void InitObjs()
    {
        m_tfMould = transform.Find("Mould").GetChild(0);
        m_tfLiquid = transform.Find("Liquid");
        m_tfLiquidCollider = transform.Find("LiquidCollider");
        m_tfLiquidReminder = transform.Find("LiquidReminder");
        m_tfToolsReminder = transform.Find("ToolsReminder");

        GameObject goProgress = GameObject.Find("Canvas/Progress");
        if(goProgress)
        {
            m_progress = goProgress.GetComponent<Slider>();
        }
    }

    public float GetH()
    {
        return m_fH;
    }

    void ObtainColorRef()
    {
        foreach(Transform tfLayer in m_tfLiquid)
        {
            foreach(Transform tf in tfLayer)
            {
                m_listColorRef.Add(tf.GetComponent<MeshRenderer>().material.GetColor("_Color"));
            }
        }
    }

    void InitProgress()
    {
        float val = 0;
        foreach(Transform tfLayer in m_tfLiquidCollider)
        {
            foreach (Transform tf in tfLayer)
            {
                // GetMax returns the height each piece recorded in its own Start. For example,
                // pieces 1.5 and 0.5 high give a slider max of 2, which the increments from
                // Main_Liquid fill.
                val += tf.GetComponent<Main_Liquid>().GetMax();
            }
        }
        if (m_progress)
        {
            m_progress.maxValue = val;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Transform other = collision.transform;
        if("WallBottom" == other.name)
        {
            // The flag limits the drop sound and the delayed teardown to the first hit on
            // WallBottom.
            if(!m_bDisPhysics)
            {
                G_SoundManager._Inst.PlaySound("Drop");
                Invoke("DisablePhysics", 1.0f);
            }
            m_bDisPhysics = true;
        }
    }

    void DisablePhysics()
    {
        // One second after landing, the body stops simulating and the collect panel may open. One
        // second after that, DisableConvex runs.
        Destroy(GetComponent<Rigidbody>());
        GetComponent<MeshCollider>().enabled = false;
        Main_PanelCollect._inst.m_bCanClickCollect = true;
        Invoke("DisableConvex", 1.0f);
    }

    void DisableConvex()
    {
        foreach (Transform tfLayer in m_tfLiquidCollider)
        {
            foreach (Transform tf in tfLayer)
            {
                // Each liquid collider becomes non-convex and is then switched off and on again.
                tf.GetComponent<MeshCollider>().convex = false;
                tf.GetComponent<MeshCollider>().enabled = false;
                tf.GetComponent<MeshCollider>().enabled = true;
            }
        }
        // Step 0 leaves only the bottom layer's colliders enabled.
        SetLiquidStep(0);
    }

    void SetLiquidLayerReminder(int iLayer)
    {
        InitObjs();
        // Hides every liquid reminder child.
        for(int i = 0; i < m_tfLiquidReminder.childCount; i++)
        {
            m_tfLiquidReminder.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Index of the tool slot being shown. It starts at -1, so the first call shows child 0.
    /// </summary>
    int m_iToolsCount = -1;
    public bool SetToolsReminder()
    {
        m_iToolsCount++;
        Transform tfReminder = transform.Find("ToolsReminder");
        Transform tfTools = transform.Find("Tools");
        // With 3 reminder children, calls 1 to 3 show slots 0 to 2 and spawn their tools, and call
        // 4 returns false.
        if (m_iToolsCount + 1 > tfReminder.childCount)
        {
            return false;
        }
        for (int i = 0; i < tfReminder.childCount; i++)
        {
            tfReminder.GetChild(i).GetComponent<MeshCollider>().enabled = false;
            if (m_iToolsCount == i)
            {
                tfReminder.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                tfReminder.GetChild(i).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < tfReminder.childCount; i++)
        {
            if (m_iToolsCount == i)
            {
                // The tool model's folder comes from the second '_'-separated part of this
                // object's name, so "A_B" loads from Model/Tools/B/.
                GameObject go = Instantiate(Resources.Load<GameObject>("Model/Tools/" + name.Split('_')[1] + "/" + tfReminder.GetChild(i).name), tfTools);
                go.name = tfReminder.GetChild(i).name;
                // The tool spawns at x 3, at mould height, 0.5 in front of its slot, and grows
                // from zero scale to full over 0.5 s.
                go.transform.position = new Vector3(3.0f, m_fH, tfReminder.GetChild(i).transform.position.z - 0.5f);
                go.transform.localScale = Vector3.zero;
                go.transform.DOScale(1.0f, 0.5f);
                return true;
            }
        }
        return false;
    }

    void ActiveLiquidLayer(int iLayer)
    {
        // Only layer iLayer keeps enabled colliders, so pour particles collide only with the
        // current step's pieces.
        for(int i = 0; i < m_tfLiquidCollider.childCount; i++)
        {
            Transform tf = m_tfLiquidCollider.GetChild(i);
            if(iLayer == i)
            {
                foreach(Transform item in tf)
                {
                    item.GetComponent<MeshCollider>().enabled = true;
                }
            }
            else
            {
                foreach (Transform item in tf)
                {
                    item.GetComponent<MeshCollider>().enabled = false;
                }
            }
        }
    }

    public int GetLiquidTotalStep()
    {
        return m_tfLiquid.childCount;
    }

    public bool IsLiquidStepFinished()
    {
        // The layer count is taken from Liquid's children while layers are indexed in
        // LiquidCollider. With 3 layers, this is true at step 2.
        if(m_iCurrentLiquidStep + 1 != GetLiquidTotalStep())
        {
            return false;
        }
        return true;
    }

    public void SetLiquidStep(int iStep)
    {
        m_iCurrentLiquidStep = iStep;
        ActiveLiquidLayer(iStep);
    }

    public int GetCurrentLiquidStep()
    {
        return m_iCurrentLiquidStep;
    }

    public bool IsTopLayer()
    {
        if (m_iCurrentLiquidStep + 1 != GetLiquidTotalStep())
        {
            return false;
        }
        return true;
    }

    public bool IsAllHasLiquid()
    {
        bool bRes = true;
        // A single piece below half makes the result false. A layer with no pieces gives true.
        foreach(Transform tf in m_tfLiquidCollider.GetChild(m_iCurrentLiquidStep))
        {
            if (!tf.GetComponent<Main_Liquid>().HasLiquid())
            {
                bRes = false;
                break;
            }
        }
        return bRes;
    }

    public bool IsAllFull()
    {
        foreach (Transform tf in m_tfLiquidCollider.GetChild(m_iCurrentLiquidStep))
        {
            if (!tf.GetComponent<Main_Liquid>().IsFull())
            {
                return false;
            }
        }
        return true;
    }

    public bool CanSetLiquidNextStep()
    {
        // The top layer may finish at half fill, while lower layers must be full before the next
        // step.
        if (IsTopLayer())
        {
            return IsAllHasLiquid();
        }
        else
        {
            return IsAllFull();
        }
    }

    public bool HasTools()
    {
        if(m_tfToolsReminder.childCount > 0)
        {
            return true;
        }
        return false;
    }

    public Transform GetGuideObj()
    {
        // Returns the first piece, in layer order, whose `_Value` is still below its height, or
        // null once every piece is full.
        foreach(Transform tfLayer in m_tfLiquidCollider)
        {
            foreach (Transform tf in tfLayer)
            {
                Main_Liquid ml = tf.GetComponent<Main_Liquid>();
                Transform tfMapping = ml.GetMapping();
                float max = ml.GetMax();
                float val = tfMapping.GetComponent<MeshRenderer>().material.GetFloat("_Value");
                if (val < max )
                {
                    return tf;
                }
            }
        }
        return null;
    }
}
