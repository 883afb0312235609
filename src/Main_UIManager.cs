/*
 * Drives the main play scene's UI. Start picks the level to load, either a replayed level named in
 * G_Communication or the next unplayed one, and hands it to Main_GameManager. Button handlers then
 * follow a level's flow: color picks, the dryer, the finished product and score, and coin rewards,
 * after which StartNext clears the last level and starts another. A static _inst set in Awake lets
 * other scripts reach this object. The m_bBtnActive flag and the option panel both block input
 * while effects or menus are up, and replay and pass both reload MainScene, passing state through
 * G_Communication or saved data.
 */
using FenvaDex.Union;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main_UIManager : MonoBehaviour {
    /// <summary>
    /// Checked first by ProcessEvent_Color; it is set from ActiveColorBtns in OnDryer and set back
    /// to true in StartNext.
    /// </summary>
    private bool m_bBtnActive = true;    // 有些特效播放时所有按钮不可用
    private Animator m_aniOption;        // 更多按钮
    public static Main_UIManager _inst;
    /// <summary>
    /// True when Start loaded a level chosen for replay; StartNext reads it once and clears it, so
    /// only the next level after a replay is picked from saved progress.
    /// </summary>
    private bool m_bReplay;
	void Awake () {
        _inst = this;
    }
	void Start () {
        int index = 1;
        // A non-null name means OnReplay set it just before reloading this scene.
        if (G_Communication.strReplayName != null)
        {
            index = LevelManager._Inst.GetLevelNum(G_Communication.strReplayName);
            m_bReplay = true;
            G_Communication.strReplayName = null; // 用完清空
        }
        else
        {
            index = Zalnonix_SaveManager.GetCount("lv");
            index++; // 保存的索引是下一个可用的，所以加1才是最大可用索引
        }
        // Example: a saved count of 4 starts level 5.
        Main_GameManager._inst.StartLevel(index);
        GameObject objOption = GameObject.Find("Canvas/Panel_Option");
        m_aniOption = objOption.GetComponent<Animator>();
    }
	void Update () {
        // Unity reports the Android back key as Escape, so pressing back quits the app.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void ProcessEvent_Color(Transform tf)
    {
        if (!m_bBtnActive)
        {
            return;
        }
        if (Main_GameManager._inst.CanClick())
        {
            G_SoundManager._Inst.PlaySound("Bo");
            // The tapped object's name serves as both the bottle key and the color key.
            Main_GameManager._inst.SetBottle(tf.name);
            Main_GameManager._inst.ChoosedColor(tf.name);
        }
    }
    public void OnDryer()
    {
        GameObject dryer = GameObject.Find("Containers/Dryer");
        // A dryer is set up only when Containers has no Dryer yet, so repeat taps don't add
        // another; its button is hidden either way.
        if (dryer == null)
        {
            Main_GameManager._inst.SetDryer();
            // When ActiveColorBtns returns false, color taps stay ignored until StartNext.
            m_bBtnActive = Main_GameManager._inst.ActiveColorBtns(false);
        }
        HideDryerBtn();
    }

    public void HideDryerBtn()
    {
        GameObject.Find("Canvas/Dryer").SetActive(false);
        GameObject obj = GameObject.Find("Containers/ColorBottle");
        Main_GameManager._inst.ClearChildren(obj.transform);
    }

    public void OnDone()
    {
        GameObject obj = GameObject.Find("Containers/Firework");
        Main_GameManager._inst.ClearChildren(obj.transform);
        GameObject.Find("Canvas").transform.Find("Done").gameObject.SetActive(false);
        Destroy(GameObject.Find("Containers/Dryer"));
        Main_GameManager._inst.ShowScore();
    }

    private IEnumerator DoRewardAdShow()
    {
        // Checks up to retryCount times, half a second apart, whether the reward video has loaded;
        // frames go on meanwhile. The ad is shown after the loop whether or not it loaded. With the
        // value 6 set below, the wait is at most 6 × 500 ms = 3 s.
        while (Main_GameManager._inst.retryCount > 0)
        {
            Main_GameManager._inst.retryCount--;
            if (Pangolin._inst.isExpressRewardAdLoaded())
            {
                // 激励视频已加载好，直接返回
                break;
            }
            // 激励视频尚未加载，过半秒钟后再检测。
            yield return new WaitForSeconds(0.5f);
        }
        Pangolin._inst.ShowExpressRewardAd();
        Pangolin._inst.LoadExpressRewardAd();    // ad show之后必须重新load
        // Resets the wait to six checks and clears playCount for the next ad.
        Main_GameManager._inst.retryCount = 6;
        Main_GameManager._inst.playCount = 0;
    }
    public void OnNextWithAd()
    {
        // StartCoroutine runs DoRewardAdShow up to its first yield at once, so an ad that is
        // already loaded is shown before the buttons below are hidden.
        StartCoroutine("DoRewardAdShow");

        GameObject.Find("Canvas").transform.Find("LvBtns").gameObject.SetActive(false);
        // Integer division comes first: 95 praise gives 95 / 30 = 3, times 3 = 9 coins, triple
        // what OnNext gives.
        int coin = Main_GameManager._inst.m_iPraise / 30 * 3;
        Main_GameManager._inst.AddCoins(coin);
        Main_GameManager._inst.AniCoins(coin);
    }
    public void StartNext()
    {
        ClearLastLevel();
        if (m_bReplay)
        {
            // 重玩
            Main_GameManager._inst.StartLevel(Zalnonix_SaveManager.GetCount("lv") + 1);
            m_bReplay = false;
        }
        else
        {
            // Otherwise play goes on from the level just finished, one index higher.
            Main_GameManager._inst.StartLevel(LevelManager._Inst.GetCurrentLevelIndex() + 1);
        }
        m_bBtnActive = true;
    }
    public void OnNext()
    {
        GameObject.Find("Canvas").transform.Find("LvBtns").gameObject.SetActive(false);
        // Example: 95 praise gives 95 / 30 = 3 coins.
        int coin = Main_GameManager._inst.m_iPraise / 30;
        Main_GameManager._inst.AddCoins(coin);
        Main_GameManager._inst.AniCoins(coin);
    }
    public void OnPass()
    {
        StartCoroutine("DoRewardAdShow");

        LevelBean bean = LevelManager._Inst.GetCurrentLevelInfo();
        Zalnonix_Product product = new Zalnonix_Product();
        product.bPass = true;
        product.strName = bean.strName;
        // Marks the level passed in a save keyed by its name plus ".lv" before the scene reload
        // below.
        Zalnonix_SaveManager.Save(bean.strName + ".lv", product);
        // 通关后重新加载本场景
        SceneManager.LoadScene("MainScene");
    }
    // 隐藏已做好的产品UI
    public void HideUIForProduct(bool bHide)
    {
        if (bHide)
        {
            Main_GameManager._inst.ClearChildren(GameObject.Find("Containers/ColorBottle").transform);
            Main_GameManager._inst.ClearChildren(GameObject.Find("Containers/Mould").transform);
            Destroy(GameObject.Find("Containers/Dryer"));
            Main_GameManager._inst.ClearChildren(GameObject.Find("Canvas/Reference/Pos").transform);
            GameObject.Find("Canvas").transform.Find("DryerProgress").gameObject.SetActive(false);
            GameObject colorTopParent = GameObject.Find("Canvas/Color/Top");
            GameObject colorBottomParent = GameObject.Find("Canvas/Color/Bottom");
            Main_GameManager._inst.ClearChildren(colorTopParent.transform);
            Main_GameManager._inst.ClearChildren(colorBottomParent.transform);
            GameObject.Find("Canvas/Progress").SetActive(false);
            GameObject.Find("Canvas/Reference").SetActive(false);
            GameObject.Find("Canvas/LeftBtn_Collect").SetActive(false);
            GameObject.Find("Canvas/LeftBtn_Bottle").SetActive(false);
            GameObject.Find("Canvas/RightBtn_Pass").SetActive(false);
        }
        else
        {
            // This branch reaches each object through the Canvas transform because GameObject.Find
            // skips inactive objects, and the hide branch left these inactive.
            GameObject.Find("Canvas").transform.Find("Progress").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("Reference").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("LeftBtn_Collect").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("LeftBtn_Bottle").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("RightBtn_Pass").gameObject.SetActive(true);
        }
    }
    private void ClearLastLevel()
    {
        GameObject.Find("Canvas").transform.Find("LvBtns").gameObject.SetActive(false);
        // Restores the panels and buttons that the hide branch of HideUIForProduct turned off.
        HideUIForProduct(false);
        Transform tf = GameObject.Find("Containers/MainProduct").transform;
        Main_GameManager._inst.ClearChildren(tf);
        Destroy(GameObject.Find("Containers/RibbonFirwork"));
        Main_GameManager._inst.ClearChildren(GameObject.Find("Canvas/Praise").transform);
        Destroy(GameObject.Find("Containers/Love"));
    }

    // 点击“更多”按钮时
    public void OnOption()
    {
        // 显示遮罩，避免点到其他按钮
        GameObject.Find("Canvas").transform.Find("Panel_Option_Mask").gameObject.SetActive(true);
        ShowOption(true);
        // Turns off the colliders of bottles, tools and dryer so that taps behind the open panel
        // reach nothing.
        EnableForOption(false);
    }
    public void OnReplay()
    {
        // Start reads this name after the reload to replay the same level.
        G_Communication.strReplayName = LevelManager._Inst.GetCurrentLevelInfo().strName;
        SceneManager.LoadScene("MainScene");
    }

    // 展开"更多"选项
    public void ShowOption(bool bShow)
    {
        m_aniOption.SetBool("bExpend", bShow);
    }
    public void EnableForOption(bool bEnable)
    {
        MeshCollider[] mcs = GameObject.Find("Containers/ColorBottle").transform.GetComponentsInChildren<MeshCollider>();
        foreach (MeshCollider mc in mcs)
        {
            mc.enabled = bEnable;
        }
        mcs = GameObject.Find("Containers/Tools").transform.GetComponentsInChildren<MeshCollider>();
        foreach (MeshCollider mc in mcs)
        {
            mc.enabled = bEnable;
        }
        GameObject goDryer = GameObject.Find("Containers/Dryer");
        // The dryer exists only partway through a level; otherwise GameObject.Find returns null
        // and Unity's bool check skips it.
        if (goDryer)
        {
            goDryer.GetComponent<MeshCollider>().enabled = bEnable;
        }
    }
}
