/*
 * Runs the main scene's level flow. StartLevel places the level's mould, colour buttons and
 * reference image. SetBottle and ChoosedColor respond to a colour choice. SetDryer starts a slider
 * that Update advances while a touch is held; when it fills, Update leads on to the tools reminder
 * or the Done button. ShowScore compares each region with its reference colour and full height,
 * saves the product and shows the praise and the level buttons. Nearly every lookup goes through
 * GameObject.Find with a fixed path. Coins are kept on the player held by Index_UIManager._inst.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Builds each level of the main scene, drives the dryer, scores the product and keeps the coins.
/// </summary>
public class Main_GameManager : MonoBehaviour
{
    public static Main_GameManager _inst;
    public ColorManager m_colorManager = new ColorManager();
    [HideInInspector] public int m_iPraise = 0;
    [HideInInspector] public int retryCount = 6;
    [HideInInspector] public int playCount = 0;
    Transform m_tfRipple;
    Slider m_sliderDryer;
    bool m_bTouch = false;
    /// <summary>
    /// Seconds of held touch needed to fill the dryer slider from 0 to 1. At 0.02 s frames that is
    /// 150 frames.
    /// </summary>
    float m_fDryTime = 3.0f;
    float m_speed = 0.01f;

    private void Awake()
    {
        _inst = this;
    }

    private void Start()
    {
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

    /// <summary>
    /// Drying advances only while the finger is down; once dry the tools start.
    /// </summary>
    private void Update()
    {
        // m_sliderDryer is null until SetDryer runs. Hiding the slider once it is full stops this
        // block, so the tools-or-Done step runs once per drying.
        if (m_sliderDryer && m_sliderDryer.gameObject.activeSelf && m_bTouch)
        {
            // Each 0.02 s frame adds 0.02 / 3, about 0.0067.
            m_sliderDryer.value += Time.deltaTime / m_fDryTime;
            if (m_sliderDryer.value >= 1)
            {
                m_sliderDryer.gameObject.SetActive(false);
                if (Main_MouldController._inst.HasTools())
                {
                    Main_MouldController._inst.SetToolsReminder();
                }
                else
                {
                    SetDoneBtn();
                }
            }
        }
    }

    void OnTouchStart(Gesture g)
    {
        m_bTouch = true;
    }

    void OnTouchUp(Gesture g)
    {
        m_bTouch = false;
    }

    void OnDrag(Gesture g)
    {
        // The dryer is looked up on each drag, so drags made before SetDryer move nothing here.
        // The bottle script moves its bottle on the same drag.
        GameObject goDryer = GameObject.Find("Containers/Dryer");
        if (goDryer)
        {
            goDryer.transform.position += new Vector3(g.deltaPosition.x * m_speed, g.deltaPosition.y * m_speed, 0.0f);
        }
    }

    /// <summary>
    /// Levels count from 1; one past the last starts the first again.
    /// </summary>
    public void StartLevel(int iLevel)
    {
        // With four levels, StartLevel(5) starts level 1.
        if (iLevel > LevelManager._Inst.m_listLevel.Count)
        {
            iLevel = 1;
        }
        LevelManager._Inst.StartLevel(iLevel);
        playCount++;
        LevelBean bean = LevelManager._Inst.GetCurrentLevelInfo();

        // Main_MouldController takes the tools folder from after the '_'.
        GameObject goMould = Instantiate(Resources.Load<GameObject>("Model/Mould/" + bean.strName), GameObject.Find("Containers/Mould").transform);
        // LevelBean names hold no '_', so "Mould_Lemon" splits cleanly back to "Lemon".
        goMould.name = "Mould_" + bean.strName;

        // The top row takes the level's main colours and the bottom row its mini colours.
        AddColorBtns(GameObject.Find("Canvas/Color/Top").transform, bean.listColor);
        AddColorBtns(GameObject.Find("Canvas/Color/Bottom").transform, bean.listMini);

        GameObject goRef = new GameObject("Reference");
        goRef.transform.SetParent(GameObject.Find("Canvas/Reference/Pos").transform);
        goRef.AddComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Reference/" + bean.strName);

        // The progress bar starts empty for each level.
        GameObject.Find("Canvas/Progress").GetComponent<Slider>().value = 0;
        SetCoins();
    }

    /// <summary>
    /// One button per colour, named after it; child 0 marks the chosen one.
    /// </summary>
    void AddColorBtns(Transform tfParent, List<string> listColor)
    {
        for (int i = 0; i < listColor.Count; i++)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/ColorBtn"), tfParent);
            go.name = listColor[i];
            go.GetComponent<Image>().color = m_colorManager.GetColor(listColor[i]);
            go.transform.GetChild(0).gameObject.SetActive(false);
            // tf is declared inside the loop, so each listener captures its own button rather than
            // the last one.
            Transform tf = go.transform;
            go.GetComponent<Button>().onClick.AddListener(() => { Main_UIManager._inst.ProcessEvent_Color(tf); });
        }
    }

    public bool CanClick()
    {
        Transform tfBottle = GetCurrentBottle();
        // True when no bottle is placed, and otherwise only while that bottle is not pouring.
        return !tfBottle || !tfBottle.GetComponent<Main_ColorBottleController>().IsPour();
    }

    /// <summary>
    /// The player's bottle, named after the colour it pours.
    /// </summary>
    public void SetBottle(string strColor)
    {
        Transform tfCB = GameObject.Find("Containers/ColorBottle").transform;
        ClearChildren(tfCB);
        GameObject go = Instantiate(Resources.Load<GameObject>("Model/Bottle/" + Index_UIManager._inst.m_player.strBottle), tfCB);
        go.name = strColor;
        // pmm is a copy of the module struct, yet Unity's particle modules write through, so
        // setting startColor changes the placed bottle's stream.
        ParticleSystem.MainModule pmm = go.transform.GetChild(0).GetComponent<ParticleSystem>().main;
        pmm.startColor = m_colorManager.GetColor(strColor);
    }

    public void ChoosedColor(string strColor)
    {
        foreach (Button btn in GameObject.Find("Canvas/Color").GetComponentsInChildren<Button>())
        {
            // Searches both rows and shows the marker (child 0) only on the button whose name
            // matches the colour.
            btn.transform.GetChild(0).gameObject.SetActive(btn.name == strColor);
        }
    }

    public Transform GetCurrentBottle()
    {
        Transform tfCB = GameObject.Find("Containers/ColorBottle").transform;
        if (tfCB.childCount > 0)
        {
            return tfCB.GetChild(0);
        }
        return null;
    }

    public bool ActiveColorBtns(bool bActive)
    {
        foreach (Button btn in GameObject.Find("Canvas/Color").GetComponentsInChildren<Button>())
        {
            btn.interactable = bActive;
        }
        // Returns its argument unchanged.
        return bActive;
    }

    public void ShowRipple(Vector3 pos)
    {
        // One ripple is made the first time and then only moved on later calls.
        if (!m_tfRipple)
        {
            m_tfRipple = Instantiate(Resources.Load<Transform>("Prefabs/Ripple"), GameObject.Find("Containers/Firework").transform);
        }
        m_tfRipple.position = pos;
    }

    public void ShowEmoji()
    {
        Instantiate(Resources.Load<Transform>("Prefabs/Emoji"), GameObject.Find("Containers/Firework").transform);
    }

    public void SetDryerBtn()
    {
        GameObject.Find("Canvas").transform.Find("Dryer").gameObject.SetActive(true);
    }

    public void SetDoneBtn()
    {
        GameObject.Find("Canvas").transform.Find("Done").gameObject.SetActive(true);
    }

    public void SetDryer()
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Dryer"), GameObject.Find("Containers").transform);
        go.name = "Dryer";
        m_sliderDryer = GameObject.Find("Canvas").transform.Find("DryerProgress").GetComponent<Slider>();
        m_sliderDryer.value = 0;
        m_sliderDryer.gameObject.SetActive(true);
    }

    public void ClearChildren(Transform tf)
    {
        foreach (Transform child in tf)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Each region's colour is held against its reference colour and its fill against full; the
    /// praise is the mean of the two, in percent.
    /// </summary>
    public void ShowScore()
    {
        Main_MouldController mc = Main_MouldController._inst;
        Zalnonix_Product product = new Zalnonix_Product();
        product.strName = LevelManager._Inst.GetCurrentLevelInfo().strName;
        float fColor = 0;
        float fModel = 0;
        int iCount = 0;
        // Layers and their regions are visited in child order, and iCount runs across all of them
        // to index m_listColorRef. For the moulds the host builds, the order is Left, Right, Top,
        // giving 0, 1, 2.
        foreach (Transform tfLayer in mc.transform.Find("LiquidCollider"))
        {
            Zalnonix_Layer layer = new Zalnonix_Layer();
            foreach (Transform tf in tfLayer)
            {
                Color cl = tf.GetComponent<Main_Liquid>().GetMapping().GetComponent<MeshRenderer>().material.GetColor("_Color");
                Color clRef = mc.m_listColorRef[iCount];
                // A region scores 1 minus its mean channel difference. Example: colour (1, 0.9,
                // 0.3) against reference (1, 0.8, 0.3) gives 1 − 0.1/3 ≈ 0.967.
                fColor += 1 - (Mathf.Abs(cl.r - clRef.r) + Mathf.Abs(cl.g - clRef.g) + Mathf.Abs(cl.b - clRef.b)) / 3;
                // Fill is capped at 1, so overfilling a region earns no more than an exact fill.
                fModel += Mathf.Min(tf.localScale.y, 1);
                iCount++;
                layer.listLiquid.Add(new Zalnonix_Liquid { strName = tf.name, r = cl.r, g = cl.g, b = cl.b, scaleY = tf.localScale.y });
            }
            product.listLayer.Add(layer);
        }
        // Example: three regions with fColor 2.7 and fModel 3 give 90 and 100, so praise is 95 and
        // stars are 95 / 30 = 3.
        product.colorCorrelation = (int)(fColor * 100 / iCount);
        product.modelCorrelation = (int)(fModel * 100 / iCount);
        m_iPraise = (product.colorCorrelation + product.modelCorrelation) / 2;
        // Integer division: 0–29 gives 0 stars, 30–59 gives 1, 60–89 gives 2, and 90 or more gives
        // 3.
        product.starCount = m_iPraise / 30;
        // Saved under the level name, such as "Lemon.lv", so replaying a level overwrites its
        // earlier product.
        Zalnonix_SaveManager.Save(product.strName + ".lv", product);

        // Moves the mould out of Containers/Mould, so later lookups under that container no longer
        // find it.
        mc.transform.SetParent(GameObject.Find("Containers/MainProduct").transform);
        Main_UIManager._inst.HideUIForProduct(true);
        GameObject goPraise = Instantiate(Resources.Load<GameObject>("Prefabs/Praise"), GameObject.Find("Canvas/Praise").transform);
        goPraise.GetComponent<Text>().text = m_iPraise + "";
        Transform tfContainers = GameObject.Find("Containers").transform;
        Instantiate(Resources.Load<GameObject>("Prefabs/RibbonFirwork"), tfContainers).name = "RibbonFirwork";
        Instantiate(Resources.Load<GameObject>("Prefabs/Love"), tfContainers).name = "Love";
        // Reached through Canvas's transform because LvBtns is inactive, and GameObject.Find
        // returns only active objects.
        GameObject.Find("Canvas").transform.Find("LvBtns").gameObject.SetActive(true);
    }

    public void AddCoins(int iCoins)
    {
        // The save happens at once. The on-screen count changes only when SetCoins runs.
        Index_UIManager._inst.m_player.coins += iCoins;
        Zalnonix_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
    }

    /// <summary>
    /// The coin counter shakes, then shows the new total and the next level starts.
    /// </summary>
    public void AniCoins(int iCoins)
    {
        // Shake lasts 0.5 s with strength 0.2 and vibrato 5. The new total and the next level wait
        // for the shake to complete.
        GameObject.Find("Canvas/Coin").transform.DOShakeScale(0.5f, 0.2f, 5).OnComplete(() =>
        {
            SetCoins();
            Main_UIManager._inst.StartNext();
        });
    }

    public void SetCoins()
    {
        GameObject.Find("Canvas/Coin/Text").GetComponent<Text>().text = Index_UIManager._inst.m_player.coins + "";
    }
}
