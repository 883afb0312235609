/*
 * Builds the bottle shop and handles purchases. InitUI adds one StoreItem per entry in
 * BottleManager's list and names it after the bottle. Each item gets the bottle's sprite and a
 * price label, plus an insufficient-coins sprite when the player can't afford it, a hidden buy
 * button when it is owned, and a border if it is the current bottle. A click on an item goes to
 * ProcessEvent, which either selects an owned bottle or, if coins suffice, unlocks it, deducts the
 * price and saves the player. The price is read back from the label text, and items are found by
 * bottle name under Content.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class Store_GameManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine("InitUI");
        ReflushCoins();
    }

    private IEnumerator InitUI()
    {
        Transform content = GameObject.Find("Canvas/Scroll View/Viewport/Content").transform;
        string path = "Imgs/Shop/Product/";
        List<BottleBean> list = BottleManager._inst.m_listBottle;
        for (int i = 0; i < list.Count; i++)
        {
            string resPath = path + list[i].strName;
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/StoreItem"), content);
            // Naming the item after the bottle lets ProcessEvent find the current bottle's item
            // with content.Find.
            go.name = list[i].strName;
            Sprite sp = Resources.Load<Sprite>(resPath);
            go.transform.Find("Product").GetComponent<Image>().overrideSprite = sp;
            go.transform.Find("Btn/Coin/Text").GetComponent<Text>().text = "" + list[i].iPrice;
            if (list[i].iPrice > Index_UIManager._inst.m_player.coins)
            {
                go.transform.Find("Btn").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Shop/insufficient");
            }
            // The first bottle in the list counts as owned without any save entry.
            if (HasPossessed(list[i].strName) || i == 0) 
            {
                go.transform.Find("Btn").gameObject.SetActive(false);
            }
            // 当前瓶子

            if (Index_UIManager._inst.m_player.strBottle == list[i].strName)
            {
                go.transform.Find("Border").gameObject.SetActive(true);
            }
        }
        Button[] btns = content.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            // Copying into a local on each pass gives every listener its own transform; a lambda
            // using btns[i] would capture the shared loop variable i instead.
            Transform tf = btns[i].transform;
            btns[i].onClick.AddListener(() => ProcessEvent(tf));
        }
        return null;
    }

    private void ProcessEvent(Transform tf)
    {
        Transform content = GameObject.Find("Canvas/Scroll View/Viewport/Content").transform;
        // A hidden buy button marks an owned bottle, so a click only makes it current.
        if (!tf.Find("Btn").gameObject.activeSelf)         
        {
            // 已解锁
            content.Find(Index_UIManager._inst.m_player.strBottle).Find("Border").gameObject.SetActive(false);
            tf.Find("Border").gameObject.SetActive(true);
            Index_UIManager._inst.m_player.strBottle = tf.name;
            Zalnonix_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
        }
        else
        {  // 未解锁，判断分数是否足够
            // The price comes from the label text set in InitUI, so that text has to stay a plain
            // integer for Convert.ToInt32.
            int coins = Convert.ToInt32(tf.Find("Btn/Coin/Text").GetComponent<Text>().text);
            // Equal coins are enough: a price of 100 with 100 coins buys the bottle and leaves 0;
            // with fewer coins the click does nothing.
            if (coins <= Index_UIManager._inst.m_player.coins)
            {
                content.Find(Index_UIManager._inst.m_player.strBottle).Find("Border").gameObject.SetActive(false);
                tf.Find("Border").gameObject.SetActive(true);
                Index_UIManager._inst.m_player.strBottle = tf.name;
                Zalnonix_SaveManager.UnlockBottle(tf.name);
                tf.Find("Btn").gameObject.SetActive(false);
                // 扣掉分数 刷新分数
                Index_UIManager._inst.m_player.coins -= coins;
                ReflushCoins();
                Zalnonix_SaveManager.SavePlayer(Index_UIManager._inst.m_player);
                // Only unbought items whose price now exceeds the lowered coin total get the
                // insufficient sprite.
                ReflushBtn();
            }
        }
    }
    // 检查单元格，然后刷新按钮
    private void ReflushBtn()
    {
        Transform content = GameObject.Find("Canvas/Scroll View/Viewport/Content").transform;
        foreach (Transform tf in content)
        {
            if (tf.Find("Btn").gameObject.activeSelf)
            {
                if (Convert.ToInt32(tf.Find("Btn/Coin/Text").GetComponent<Text>().text) > Index_UIManager._inst.m_player.coins)
                {
                    tf.Find("Btn").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/Shop/insufficient");
                }
            }
        }
        
    }

    private void ReflushCoins()
    {
        GameObject.Find("Canvas/Coin/Text").GetComponent<Text>().text = "" + Index_UIManager._inst.m_player.coins;
    }

    // 判断是否已拥有,
    private bool HasPossessed(string strName)
    {
        // Ownership is whatever Zalnonix_SaveManager.IsExist reports for the bottle name.
        return Zalnonix_SaveManager.IsExist(strName);
    }
}
