/*
 * Runs the bottle store panel, which slides in and out from two screen widths to the left. Start
 * builds one item per BottleManager bottle, named after the bottle. Each item shows its sprite and
 * price, an insufficient-funds sprite when coins fall short, and a hidden buy button if the bottle
 * is owned or is the first one. A border marks the equipped bottle. Clicking an owned item equips
 * it. Clicking an unowned one buys it when coins allow: it unlocks, equips, charges the coins,
 * saves and refreshes. Player data comes from Index_UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class Main_PanelStore : MonoBehaviour
{
    RectTransform m_rt;

    void Start()
    {
        // The whole list is built before the coroutine's only yield.
        StartCoroutine("InitUI");
        ReflushCoins();

        m_rt = GetComponent<RectTransform>();
        m_rt.anchoredPosition = new Vector2(-Screen.width * 2, 0);
    }

    IEnumerator InitUI()
    {
        Transform tfContent = GameObject.Find("Canvas/Panel_Store/Scroll View/Viewport/Content").transform;
        string strRootPath = "Imgs/Shop/Product/";
        List<BottleBean> listBottle = BottleManager._inst.m_listBottle;
        for (int i = 0; i < listBottle.Count; i++)
        {
            string strPath = strRootPath + listBottle[i].strName;
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/StoreItem"), tfContent);
            go.name = listBottle[i].strName;
            Sprite sp = Resources.Load<Sprite>(strPath);
            go.transform.Find("Product").GetComponent<Image>().overrideSprite = sp;

            // The price is kept only as label text and is parsed back when the item is clicked.
            go.transform.Find("Btn/Coin/Text").GetComponent<Text>().text = ""+listBottle[i].iPrice;
            if(listBottle[i].iPrice > Index_UIManager._inst.m_player.coins)
            {
                go.transform.Find("Btn").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Shop/insufficient");
            }
            // The first bottle is always treated as owned.
            if(HasPossessed(listBottle[i].strName) || i == 0)
            {
                go.transform.Find("Btn").gameObject.SetActive(false);
            }
            if(Index_UIManager._inst.m_player.strBottle == listBottle[i].strName)
            {
                go.transform.Find("Border").gameObject.SetActive(true);
            }
        }
        Button[] arrBtn = tfContent.GetComponentsInChildren<Button>();
        for (int i = 0; i < arrBtn.Length; i++)
        {
            Transform tf = arrBtn[i].transform;
            arrBtn[i].onClick.AddListener(delegate ()
            {
                ProcessEvent(tf);
            });
        }
        yield return null;
    }

    void ProcessEvent(Transform tf)
    {
        Transform tfContent = GameObject.Find("Canvas/Panel_Store/Scroll View/Viewport/Content").transform;
        // A hidden buy button means the bottle is owned, so the click just equips it.
        if (!tf.Find("Btn").gameObject.activeSelf)
        {
            // The previous border is found by item name, which works because items are named after
            // the stored bottle name.
            tfContent.Find(Index_UIManager._inst.m_player.strBottle).Find("Border").gameObject.SetActive(false);
            tf.Find("Border").gameObject.SetActive(true);
            Index_UIManager._inst.m_player.strBottle = tf.name;
            ClearOld();
            Zalnonix_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
        }
        else
        {
            int iPrice = System.Convert.ToInt32(tf.Find("Btn/Coin/Text").GetComponent<Text>().text);
            if (iPrice <= Index_UIManager._inst.m_player.coins)
            {
                tfContent.Find(Index_UIManager._inst.m_player.strBottle).Find("Border").gameObject.SetActive(false);
                tf.Find("Border").gameObject.SetActive(true);
                Index_UIManager._inst.m_player.strBottle = tf.name;
                ClearOld();
                // The unlock, hiding the button, charging the coins and saving all happen only
                // when the parsed price is within the balance.
                Zalnonix_SaveManager.UnlockBottle(tf.name);
                tf.Find("Btn").gameObject.SetActive(false);
                Index_UIManager._inst.m_player.coins -= iPrice;
                ReflushCoins();
                Zalnonix_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
                // For example, buying at 60 with 100 coins leaves 40, so unbought items priced
                // above 40 switch to the insufficient sprite.
                ReflushBtn();
            }
        }
    }

    void ReflushBtn()
    {
        Transform tfContent = GameObject.Find("Canvas/Panel_Store/Scroll View/Viewport/Content").transform;
        foreach (Transform tf in tfContent)
        {
            // Only items still for sale are checked; owned ones have their button hidden.
            if (tf.Find("Btn").gameObject.activeSelf &&
                System.Convert.ToInt32(tf.Find("Btn/Coin/Text").GetComponent<Text>().text) > Index_UIManager._inst.m_player.coins)
            {
                tf.Find("Btn").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Shop/insufficient");
            }
        }
    }

    void ReflushCoins()
    {
        Main_GameManager._inst.SetCoins();
    }

    bool HasPossessed(string strName)
    {
        return Zalnonix_SaveManager.IsExist(strName);
    }
    void ShowRef(bool bShow)
    {
        Transform tfRef = GameObject.Find("Canvas/Reference").transform.Find("Pos");
        tfRef.gameObject.SetActive(bShow);
        Main_UIManager._inst.EnableForOption(bShow);
    }

    void ClearOld()
    {
        // Hides the first child of each color slot and clears the ColorBottle container, so
        // nothing from the previous bottle stays on screen.
        GameObject goTop = GameObject.Find("Canvas/Color/Top");
        GameObject goBottom = GameObject.Find("Canvas/Color/Bottom");
        foreach (Transform tf in goTop.transform)
        {
            tf.GetChild(0).gameObject.SetActive(false);
        }

        foreach (Transform tf in goBottom.transform)
        {
            tf.GetChild(0).gameObject.SetActive(false);
        }

        GameObject goCB = GameObject.Find("Containers/ColorBottle");
        Main_GameManager._inst.ClearChildren(goCB.transform);
    }

    /// <summary>
    /// A separate flag from the collect panel, starting true, so clicks are ignored while a store
    /// tween runs.
    /// </summary>
    bool m_bCanClickStore = true;
    public void OnStoreOpen()
    {
        if (m_bCanClickStore)
        {
            ShowRef(false);
            m_bCanClickStore = false;
            m_rt.DOAnchorPos(Vector2.zero, 0.5f).OnComplete(() =>
            {
                m_bCanClickStore = true;
            });
        }
    }

    public void OnStoreResume()
    {
        if (m_bCanClickStore)
        {
            m_bCanClickStore = false;
            m_rt.DOAnchorPos(new Vector2(-Screen.width * 2, 0), 0.5f).OnComplete(() =>
            {
                ShowRef(true);
                m_bCanClickStore = true;
            });
        }
    }
}
