// The start: a console program that does the Unity host's part. It builds each scene's objects and
// the prefabs that the scripts look up, wires the buttons as the scenes would, runs frames and
// reads commands, one a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Everything here is static and runs on one thread. Main reads a line, Command acts on it, and
/// most commands then run one more frame of FRAME seconds.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every frame the host runs lasts this many seconds, so one second of pour or wait is 50
    /// frames.
    /// </summary>
    public const float FRAME = 0.02f;

    public static void Main(string[] args)
    {
        // The first argument names the save folder, relative to the working directory unless it is
        // rooted. Without an argument, "save" is used.
        Start(args.Length > 0 ? args[0] : "save");
        string strLine;
        // Stops at end of input or once Engine.bQuit is set; the flag is checked before each read.
        while (!Engine.bQuit && (strLine = Console.ReadLine()) != null)
        {
            // As in Unity, an exception is told and the game goes on.
            try
            {
                Command(strLine);
            }
            catch (Exception e)
            {
                // Missing arguments fail here as well. For example, "drag 1" fails on arr[2], and
                // the error is logged rather than ending the run.
                Engine.OnLog("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Starts at IndexScene with saves in strSaveFolder.
    /// </summary>
    public static void Start(string strSaveFolder)
    {
        // Reset comes first so a repeated Start begins from an empty engine. The save folder is
        // created and assigned before IndexScene loads, because its Index_UIManager loads the
        // player in Awake.
        Engine.Reset();
        Directory.CreateDirectory(strSaveFolder);
        Application.persistentDataPath = strSaveFolder;
        // The scene builder and the prefabs are in place before the first LoadScene. Scenes later
        // instantiate those prefabs by their Resources paths.
        Engine.OnBuildScene = BuildScene;
        RegisterPrefabs();
        SceneManager.LoadScene("IndexScene");
        // One frame runs before the first command is read.
        Engine.Frame(FRAME);
    }

    public static void Command(string strLine)
    {
        // Splits on single spaces: arr[0] is the command word, and arr[1] and arr[2] are the
        // numeric arguments. A blank line gives arr[0] = "", which matches the empty case.
        string[] arr = strLine.Trim().Split(' ');
        // Keeps the rest of the line whole so paths with spaces survive. For example, "show
        // Canvas/Panel_Store/Scroll View" gives strRest "Canvas/Panel_Store/Scroll View".
        string strRest = strLine.Trim().Substring(arr[0].Length).Trim();
        // Commands that run their own frames, and blank or unknown lines, return. All other
        // commands break to the single frame at the end.
        switch (arr[0])
        {
            case "tap":
                Tap(strRest);
                break;
            case "touch":
                // touch, drag and release reach the scripts' EasyTouch handlers. A touch starts
                // the bottle pouring and the dryer filling, and a release stops both.
                EasyTouch.TouchStart();
                break;
            case "release":
                EasyTouch.TouchUp();
                break;
            case "drag":
                // The bottle and dryer scripts scale drag deltas by 0.01, so "drag 100 0" moves
                // them one unit to the right.
                EasyTouch.Drag(new Vector2(Number(arr[1]), Number(arr[2])));
                break;
            case "land":
                // Sends OnCollisionEnter to the placed mould (child 0 of Containers/Mould) with a
                // Collision whose transform is WallBottom's. If no mould is placed, the lookup
                // fails and Main logs the error.
                GameObject.Find("Containers/Mould").transform.GetChild(0).gameObject.SendMessage("OnCollisionEnter", new Collision { transform = GameObject.Find("WallBottom").transform });
                break;
            case "pour":
                Pour(arr[1], Number(arr[2]));
                return;
            case "wait":
                // wait is pour with no region: frames run and no region is hit.
                Pour(null, Number(arr[1]));
                return;
            case "show":
                Show(strRest);
                break;
            case "files":
                // Files are sorted by path so the listing order is the same on every run. Each
                // file is printed whole after its name.
                foreach (string strFile in Directory.GetFiles(Application.persistentDataPath).OrderBy(f => f))
                {
                    Engine.OnLog(Path.GetFileName(strFile) + ": " + File.ReadAllText(strFile));
                }
                break;
            case "key":
                // Escape is down for exactly one frame and then released. Any argument other than
                // "escape" leaves the key up and just runs that one frame.
                Engine.Key(KeyCode.Escape, arr[1] == "escape");
                Engine.Frame(FRAME);
                Engine.Key(KeyCode.Escape, false);
                return;
            case "":
                return;
            default:
                // Unknown commands run no frame.
                Engine.OnLog("unknown command: " + strLine);
                return;
        }
        Engine.Frame(FRAME);
    }

    static float Number(string str)
    {
        // Invariant culture makes "0.5" parse the same whatever the machine's locale. Bad text
        // throws, and Main logs it.
        return float.Parse(str, CultureInfo.InvariantCulture);
    }

    static void Tap(string strPath)
    {
        // GameObject.Find skips inactive objects, so a button under a hidden parent such as LvBtns
        // reports as missing until it is shown.
        GameObject go = GameObject.Find(strPath);
        Button btn = go ? go.GetComponent<Button>() : null;
        if (!btn)
        {
            Engine.OnLog(strPath + ": no such button");
        }
        else if (btn.interactable)
        {
            btn.onClick.Invoke();
        }
    }

    /// <summary>
    /// Runs frames; with a region, the current bottle's stream hits that region's collider in
    /// each of them while the collider is enabled.
    /// </summary>
    static void Pour(string strRegion, float fSeconds)
    {
        // The frame count is seconds divided by FRAME, rounded so float error does not drop a
        // frame; 1 second gives 50 frames.
        for (int i = 0; i < Math.Round(fSeconds / FRAME); i++)
        {
            // Both containers are found again each frame because a frame may replace their
            // children, as SetBottle does with the bottle.
            GameObject goMould = GameObject.Find("Containers/Mould");
            GameObject goBottle = GameObject.Find("Containers/ColorBottle");
            // A hit needs both a placed mould and a placed bottle. Otherwise the frame runs with
            // no hit.
            if (strRegion != null && goMould && goMould.transform.childCount > 0 && goBottle.transform.childCount > 0)
            {
                // The region is found by name under the mould's collider layers. For example,
                // "pour Left 1" aims at the Left region that RegisterMoulds builds.
                Transform tfRegion = goMould.transform.GetChild(0).Find("LiquidCollider/Layer/" + strRegion);
                if (tfRegion && tfRegion.GetComponent<MeshCollider>().enabled)
                {
                    // GetChild(0).GetChild(0) is the bottle under ColorBottle and then its Stream
                    // child, the particle object that RegisterPrefabs gives every bottle.
                    tfRegion.gameObject.SendMessage("OnParticleCollision", goBottle.transform.GetChild(0).GetChild(0).gameObject);
                }
            }
            Engine.Frame(FRAME);
        }
    }

    static void Show(string strPath)
    {
        // Splits only at the first '/'. The root is found with GameObject.Find and the rest with
        // Transform.Find, which also reaches inactive children, so "show Canvas/LvBtns" reports
        // inactive rather than not found.
        string[] arr = strPath.Split(new char[] { '/' }, 2);
        GameObject goRoot = GameObject.Find(arr[0]);
        Transform tf = !goRoot ? null : arr.Length > 1 ? goRoot.transform.Find(arr[1]) : goRoot.transform;
        if (!tf)
        {
            Engine.OnLog(strPath + ": not found");
            return;
        }
        // Output looks like "Canvas/Progress: active, value 0.5". Each later part is added only
        // when that component is present.
        string strLine = strPath + ": " + (tf.gameObject.activeInHierarchy ? "active" : "inactive");
        if (tf.GetComponent<Text>())
        {
            strLine += ", text " + tf.GetComponent<Text>().text;
        }
        if (tf.GetComponent<Slider>())
        {
            // The "0.##" format drops trailing zeros: 1 prints as "1" and 0.333 as "0.33".
            strLine += ", value " + tf.GetComponent<Slider>().value.ToString("0.##", CultureInfo.InvariantCulture);
        }
        Image img = tf.GetComponent<Image>();
        if (img)
        {
            strLine += ", sprite " + (img.overrideSprite ? img.overrideSprite.name : "none") + ", material " + img.material.name;
        }
        if (tf.childCount > 0)
        {
            // Lists direct children only, in hierarchy order.
            strLine += ", children " + string.Join(" ", tf.Cast<Transform>().Select(c => c.name));
        }
        Engine.OnLog(strLine);
    }

    /// <summary>
    /// The path's objects under tfParent (a new root when null), made where missing; the last
    /// one gets the components.
    /// </summary>
    static GameObject Make(Transform tfParent, string strPath, params Type[] arrType)
    {
        Transform tf = tfParent;
        foreach (string strName in strPath.Split('/'))
        {
            // With a null parent, the first name is never looked up, so each such call makes a new
            // root. Below the first level, an existing child with the same name is reused.
            Transform tfChild = tf ? tf.Find(strName) : null;
            if (!tfChild)
            {
                // Every new object gets a RectTransform so UI components can sit on any of them.
                tfChild = new GameObject(strName, typeof(RectTransform)).transform;
                if (tf)
                {
                    tfChild.SetParent(tf);
                }
            }
            tf = tfChild;
        }
        // Components go only on the last object. They are added again if the same path is made
        // twice with types, while reusing a path without types, as in "Panel_Collect/Scroll
        // View/Viewport/Content", adds nothing.
        foreach (Type type in arrType)
        {
            tf.gameObject.AddComponent(type);
        }
        return tf.gameObject;
    }

    static GameObject Btn(Transform tfParent, string strPath, UnityAction call)
    {
        GameObject go = Make(tfParent, strPath, typeof(Image), typeof(Button));
        // Tap invokes this listener.
        go.GetComponent<Button>().onClick.AddListener(call);
        return go;
    }

    static void BuildScene(string strScene)
    {
        switch (strScene)
        {
            case "IndexScene":
                BuildIndex();
                break;
            case "MainScene":
                BuildMain();
                break;
            case "StoreScene":
                // The Store and Collect scenes share BuildList; only the back button's target
                // differs.
                GameObject goStore = Make(null, "GameManager", typeof(BottleManager), typeof(Store_GameManager), typeof(Store_UIManager));
                BuildList(goStore.GetComponent<Store_UIManager>().OnBack);
                break;
            case "CollectScene":
                GameObject goCollect = Make(null, "GameManager", typeof(LevelManager), typeof(Collect_UIManager));
                BuildList(goCollect.GetComponent<Collect_UIManager>().OnBack);
                break;
        }
    }

    static void BuildIndex()
    {
        // Every build of IndexScene makes a fresh G_SoundManger object. If a kept instance already
        // exists, G_SoundManager's Awake destroys the new one.
        Make(null, "G_SoundManger", typeof(AudioSource), typeof(G_SoundManager));
        // Later scenes read the player through Index_UIManager._inst, so a run has to pass through
        // IndexScene first.
        Index_UIManager ui = Make(null, "UIManager", typeof(Index_UIManager)).GetComponent<Index_UIManager>();
        Transform tfCanvas = Make(null, "Canvas").transform;
        Btn(tfCanvas, "Play", ui.OnStart);
        Btn(tfCanvas, "Collect", ui.OnCollect);
        Btn(tfCanvas, "Store", ui.OnStore);
    }

    /// <summary>
    /// The shop and collection scenes: a list, the coins and a back button.
    /// </summary>
    static void BuildList(UnityAction back)
    {
        Transform tfCanvas = Make(null, "Canvas").transform;
        Make(tfCanvas, "Scroll View/Viewport/Content");
        Make(tfCanvas, "Coin/Text", typeof(Text));
        Btn(tfCanvas, "Back", back);
    }

    static void BuildMain()
    {
        Make(null, "G_SoundManger", typeof(AudioSource), typeof(G_SoundManager));
        Make(null, "Pangolin", typeof(Pangolin));
        // RegisterMoulds below needs LevelManager._Inst and its level list, which LevelManager's
        // Awake sets up.
        GameObject goManager = Make(null, "GameManager", typeof(LevelManager), typeof(BottleManager), typeof(Main_GameManager), typeof(Main_UIManager));
        Main_UIManager ui = goManager.GetComponent<Main_UIManager>();
        RegisterMoulds();
        Make(null, "WallBottom");
        Transform tfContainers = Make(null, "Containers").transform;
        // These are the containers that the scripts look up by path, such as Containers/Mould and
        // Containers/ColorBottle.
        foreach (string strName in new string[] { "Mould", "ColorBottle", "Firework", "MainProduct", "Tools" })
        {
            Make(tfContainers, strName);
        }

        Transform tfCanvas = Make(null, "Canvas").transform;
        Make(tfCanvas, "Coin/Text", typeof(Text));
        Make(tfCanvas, "Color/Top");
        Make(tfCanvas, "Color/Bottom");
        Make(tfCanvas, "Reference/Pos");
        Make(tfCanvas, "Progress", typeof(Slider));
        // DryerProgress, Dryer and Done start hidden. Main_GameManager shows them later through
        // Canvas's transform.
        Make(tfCanvas, "DryerProgress", typeof(Slider)).SetActive(false);
        Btn(tfCanvas, "Dryer", ui.OnDryer).SetActive(false);
        Btn(tfCanvas, "Done", ui.OnDone).SetActive(false);
        Btn(tfCanvas, "LvBtns/Next", ui.OnNext);
        Btn(tfCanvas, "LvBtns/NextWithAd", ui.OnNextWithAd);
        Btn(tfCanvas, "LvBtns/Replay", ui.OnReplay);
        // LvBtns is hidden once its buttons exist. Until ShowScore shows it again, tapping
        // LvBtns/Next reports that there is no such button.
        tfCanvas.Find("LvBtns").gameObject.SetActive(false);
        Make(tfCanvas, "Praise");
        Btn(tfCanvas, "RightBtn_Pass", ui.OnPass).AddComponent<Comm_AniBtn>();
        Btn(tfCanvas, "Option", ui.OnOption);

        Main_PanelCollect collect = Make(tfCanvas, "Panel_Collect", typeof(Main_PanelCollect)).GetComponent<Main_PanelCollect>();
        Make(tfCanvas, "Panel_Collect/Scroll View/Viewport/Content");
        Btn(tfCanvas, "Panel_Collect/Back", collect.OnCloseCollect);
        Btn(tfCanvas, "Panel_Collect/Bottle", collect.OnBottole);
        Make(tfCanvas, "Panel_Collect_Mask").SetActive(false);
        Btn(tfCanvas, "LeftBtn_Collect", collect.OnCollect);

        Main_PanelStore store = Make(tfCanvas, "Panel_Store", typeof(Main_PanelStore)).GetComponent<Main_PanelStore>();
        Make(tfCanvas, "Panel_Store/Scroll View/Viewport/Content");
        Btn(tfCanvas, "Panel_Store/Back", store.OnStoreResume);
        Btn(tfCanvas, "LeftBtn_Bottle", store.OnStoreOpen);

        Main_Option option = Make(tfCanvas, "Panel_Option", typeof(Animator), typeof(Main_Option)).GetComponent<Main_Option>();
        Btn(tfCanvas, "Panel_Option/Frame/Sound/Btn", option.OnSound);
        Make(tfCanvas, "Panel_Option/Frame/Sound/Btn/Text", typeof(Text));
        Btn(tfCanvas, "Panel_Option/Frame/Vibration/Btn", option.OnVibration);
        Make(tfCanvas, "Panel_Option/Frame/Vibration/Btn/Text", typeof(Text));
        Btn(tfCanvas, "Panel_Option/Back", option.OnBack);
        Btn(tfCanvas, "Panel_Option_Mask", option.EnableForOption).SetActive(false);
    }

    static void RegisterPrefabs()
    {
        // Prefabs are registered under the Resources paths the scripts load. A ColorBtn's first
        // child, Choosed, is the marker that AddColorBtns hides and ChoosedColor toggles through
        // GetChild(0).
        Make(Engine.Prefab("Prefabs/ColorBtn", typeof(Image), typeof(Button)).transform, "Choosed").SetActive(false);
        Make(Engine.Prefab("Prefabs/CollectItem", typeof(Image), typeof(Button)).transform, "Product", typeof(Image));
        Transform tfItem = Engine.Prefab("Prefabs/StoreItem", typeof(Image), typeof(Button)).transform;
        Make(tfItem, "Product", typeof(Image));
        Make(tfItem, "Btn", typeof(Image));
        Make(tfItem, "Btn/Coin/Text", typeof(Text));
        Make(tfItem, "Border").SetActive(false);
        Engine.Prefab("Prefabs/Dryer", typeof(MeshCollider));
        Engine.Prefab("Prefabs/Praise", typeof(Text));
        foreach (string strName in new string[] { "MiniFirework", "Ripple", "Emoji", "RibbonFirwork", "Love", "Guide" })
        {
            Engine.Prefab("Prefabs/" + strName);
        }
        // Registers eighteen bottle models. Stream is each one's first child, which the bottle
        // script, SetBottle and Pour all reach as child 0.
        for (int i = 1; i <= 18; i++)
        {
            GameObject go = Engine.Prefab("Model/Bottle/balsam_bottle_" + i, typeof(Main_ColorBottleController), typeof(MeshCollider));
            Make(go.transform, "Stream", typeof(ParticleSystem));
        }
    }

    /// <summary>
    /// Each level's mould, once: a lower layer of two regions in the level's first two colours, a top
    /// layer in its mini colour, and one tool. Every region is one unit high.
    /// </summary>
    static void RegisterMoulds()
    {
        foreach (LevelBean bean in LevelManager._Inst.m_listLevel)
        {
            // BuildMain runs on every MainScene load, so a mould that is already registered is
            // skipped rather than built again.
            if (Resources.Load<GameObject>("Model/Mould/" + bean.strName))
            {
                continue;
            }
            // The prefab path ends in the level name. StartLevel instantiates it and names the
            // copy "Mould_" plus that name.
            Transform tf = Engine.Prefab("Model/Mould/" + bean.strName, typeof(Main_MouldController), typeof(Rigidbody), typeof(MeshCollider)).transform;
            Make(tf, "Mould/Mesh", typeof(MeshRenderer)).GetComponent<MeshRenderer>().bounds.size = Vector3.one;
            AddLayer(tf, "Left", bean.listColor[0], "Right", bean.listColor[1]);
            AddLayer(tf, "Top", bean.listMini[0]);
            Make(tf, "LiquidReminder/Hint");
            Make(tf, "ToolsReminder/Cap", typeof(MeshCollider)).transform.position = new Vector3(0, 1, 0);
            Make(tf, "Tools");
            // Each level's tool is registered separately under Model/Tools/<name>/Cap.
            Engine.Prefab("Model/Tools/" + bean.strName + "/Cap", typeof(Main_Tools), typeof(MeshCollider));
        }
    }

    /// <summary>
    /// One layer named "Layer" under Liquid and under LiquidCollider; arrRegion holds name and
    /// colour pairs.
    /// </summary>
    static void AddLayer(Transform tfMould, params string[] arrRegion)
    {
        // The layer is made as "new" and then renamed, so the next call finds no "new" child and
        // makes a fresh layer. Two calls therefore leave two siblings named Layer under each
        // parent.
        Transform tfLayer = Make(Make(tfMould, "Liquid").transform, "new").transform;
        Transform tfColliderLayer = Make(Make(tfMould, "LiquidCollider").transform, "new").transform;
        tfLayer.name = "Layer";
        tfColliderLayer.name = "Layer";
        // Pairs are read two entries at a time: ("Left", "yellow", "Right", "white") gives the
        // regions Left and Right.
        for (int i = 0; i < arrRegion.Length; i += 2)
        {
            Make(tfLayer, arrRegion[i], typeof(MeshRenderer)).GetComponent<MeshRenderer>().bounds.size = Vector3.one;
            // Only the collider side carries the colour name, on Main_Liquid. The Liquid side gets
            // just a mesh.
            Make(tfColliderLayer, arrRegion[i], typeof(Main_Liquid), typeof(MeshCollider)).GetComponent<Main_Liquid>()._ColorName = arrRegion[i + 1];
        }
    }
}
