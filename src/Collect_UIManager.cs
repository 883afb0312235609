/*
 * Drives the collection screen: it shows a card for each level that has a saved product, shows the
 * player's coins, and sends button clicks to other scenes. Start builds the cards first, then
 * wires every button under the Canvas, then writes the coin count read from Index_UIManager's
 * player. Clicking a card opens either a replay in MainScene or the exhibition scene, and the
 * choice is passed through static fields of G_Communication.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Collect_UIManager : MonoBehaviour
{
    private void Start()
    {
        InitUI();
        AddEvent();
        ReflushCoins();
    }

    //刷新金币
    private void ReflushCoins()
    {
        GameObject.Find("Canvas/Coin/Text").GetComponent<Text>().text = Index_UIManager._inst.m_player.coins + "";
    }
    //註冊事件
    private void AddEvent()
    {
        Button[] btns = GameObject.Find("Canvas").GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            // Copying to a local made in each pass makes each listener capture its own transform
            // instead of the shared loop counter.
            Transform tf = btns[i].transform;
            btns[i].onClick.AddListener(() => { ProcessEvent(tf); });

        }
    }
    //處理事件
    private void ProcessEvent(Transform tf)
    {
        string[] strArr = tf.name.Split('_');
        if (strArr[0] == "Product")
        {
            // InitUI gives cards for passed products the MtGray material, so they go to the
            // replay. An Image with no material set reports the default UI material, so unpassed
            // cards take the exhibition branch.
            if (tf.GetComponent<Image>().material.name != "Default UI Material")
            {
                G_Communication.strReplayName = strArr[1];
                SceneManager.LoadScene("MainScene");
            }
            else
            {
                G_Communication.strFileName = tf.name;
                SceneManager.LoadScene("ExhibitionScene");
            }
        }
    }
    private void InitUI()
    {
        Transform content_tf = GameObject.Find("Canvas/Scroll View/Viewport/Content").transform;
        List<LevelBean> listLevel = LevelManager._Inst.m_listLevel;
        for (int i = 0; i < listLevel.Count; i++)
        {
            string name = listLevel[i].strName;
            // Levels without a saved "<name>.lv" file get no card.
            Zalnonix_Product data = Zalnonix_SaveManager.Load(name + ".lv");
            if (data != null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/CollectItem"), content_tf);
                go.name = "Product_" + name;
                GameObject.Find("Canvas/Scroll View/Viewport/Content/Product_" + name + "/Product").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Imgs/CollectProduct/Product_" + name);
                if (data.bPass)
                {
                    Material mt = Resources.Load<Material>("Materials/MtGray");
                    go.GetComponent<Image>().material = mt;
                    go.transform.Find("Product").GetComponent<Image>().material = mt;
                }
            }
        }
    }
    public void OnBack()
    {
        if (G_Communication.strFrom == "index")
        {
            SceneManager.LoadScene("IndexScene");
        }
        else
        {
            Destroy(GameObject.Find("G_SoundManger"));
            SceneManager.LoadScene("MainScene");
        }


    }

}
