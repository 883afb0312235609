/*
 * Runs the collection panel, which slides in from two screen widths to the left. Opening builds
 * one item for each level in LevelManager that has a saved product file. It also hides the
 * reference view and wires the buttons. Closing slides the panel out and destroys the items, so
 * each open rebuilds them. m_bCanClickCollect ignores clicks while a tween runs. Clicking an item
 * replays a passed level or opens the exhibition scene for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Main_PanelCollect : MonoBehaviour
{
    public static Main_PanelCollect _inst;
    RectTransform m_rt;
    /// <summary>
    /// Starts false. Main_MouldController sets it after the mould lands, and each slide clears it
    /// until its 0.5 s tween ends.
    /// </summary>
    [HideInInspector] public bool m_bCanClickCollect = false;
    private void Awake()
    {
        _inst = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        m_rt = GetComponent<RectTransform>();
        // Parks the panel two screen widths to the left.
        m_rt.anchoredPosition = new Vector2(-Screen.width*2, 0);
    }

    IEnumerator InitCollectList()
    {
        InitUI();
        AddEvent();
        yield return null;
    }

    void ShowRef(bool bShow)
    {
        Transform tfRef = GameObject.Find("Canvas/Reference").transform.Find("Pos");
        tfRef.gameObject.SetActive(bShow);
        Main_UIManager._inst.EnableForOption(bShow);
    }

    public void OnCollect()
    {
        if (m_bCanClickCollect)
        {
            // InitUI and AddEvent run before the coroutine's first yield, so the items exist as
            // the slide starts.
            StartCoroutine("InitCollectList");
            GameObject.Find("Canvas").transform.Find("Panel_Collect_Mask").gameObject.SetActive(true);
            ShowRef(false);
            m_bCanClickCollect = false;
            m_rt.DOAnchorPos(Vector2.zero, 0.5f).OnComplete(() =>
            {
                m_bCanClickCollect = true;
            });
        }
    }

    public void OnCloseCollect()
    {
        if (m_bCanClickCollect)
        {
            m_bCanClickCollect = false;
            m_rt.DOAnchorPos(new Vector2(-Screen.width*2, 0), 0.5f).OnComplete(() =>
            {
                GameObject.Find("Canvas").transform.Find("Panel_Collect_Mask").gameObject.SetActive(false);
                ShowRef(true);
                Transform tfContent = GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport/Content").transform;
                // Items are destroyed on close and rebuilt on the next open, so click listeners
                // never stack.
                Main_GameManager._inst.ClearChildren(tfContent);
                m_bCanClickCollect = true;
            });
        }
    }

    public void OnBottole()
    {
        G_Communication.strFrom = "main";
        SceneManager.LoadScene("StoreScene");
    }

    void AddEvent()
    {
        Transform tfContent = GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport/Content").transform;
        // Every Button under the content is wired. ProcessEvent ignores names that do not start
        // with "Product".
        Button[] arrBtn = tfContent.GetComponentsInChildren<Button>();
        for(int i = 0; i < arrBtn.Length; i++)
        {
            Transform tf = arrBtn[i].transform;
            // Each listener captures its own loop-local transform, not the shared index.
            arrBtn[i].onClick.AddListener(delegate ()
            {
                ProcessEvent(tf);
            });
        }
    }

    void ProcessEvent(Transform tf)
    {
        string[] arrStr = tf.name.Split('_');
        if(arrStr[0] == "Product")
        {
            // InitUI gave passed levels the gray material. Those replay the level named after the
            // "Product_" prefix, and the others open the exhibition scene with the full item name.
            if(tf.GetComponent<Image>().material.name != "Default UI Material")
            {
                G_Communication.strReplayName = arrStr[1];
                SceneManager.LoadScene("MainScene");
            }
            else
            {
                G_Communication.strFileName = tf.name;
                SceneManager.LoadScene("ExhibitionScene");
            }
        }
    }

    void InitUI()
    {
        Transform tfContent = GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport/Content").transform;
        List<LevelBean> listLevel = LevelManager._Inst.m_listLevel;
        for (int i = 0; i < listLevel.Count; i++)
        {
            string strTitle = listLevel[i].strName;
            // Levels with no saved .lv product are skipped.
            Zalnonix_Product product = Zalnonix_SaveManager.Load(strTitle + ".lv");
            if (product == null)
            {
                continue;
            }
            else
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/CollectItem"), tfContent);
                go.name = "Product_" + strTitle;
                // The full-path lookup works because the item was renamed just above.
                GameObject.Find("Canvas/Panel_Collect/Scroll View/Viewport/Content/Product_" + strTitle + "/Product").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/CollectProduct/Product_" + strTitle);
                if (product.bPass)
                {
                    Material mt = Resources.Load<Material>("Materials/MtGray");
                    go.GetComponent<Image>().material = mt;
                    go.transform.Find("Product").GetComponent<Image>().material = mt;
                }
            }
        }
    }
}
