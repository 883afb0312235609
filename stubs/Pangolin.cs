// Stand-in for the reward-ad service, not rebuilt: one ad is loaded at a time, a second after it is
// asked for, and showing it is only told.
using UnityEngine;

public class Pangolin : MonoBehaviour
{
    public static Pangolin _inst;
    bool m_bLoaded = false;

    void Awake()
    {
        _inst = this;
        LoadExpressRewardAd();
    }

    public bool isExpressRewardAdLoaded()
    {
        return m_bLoaded;
    }

    /// <summary>
    /// The ad is ready a second later, on the main thread.
    /// </summary>
    public void LoadExpressRewardAd()
    {
        Invoke("OnAdLoaded", 1.0f);
    }

    void OnAdLoaded()
    {
        m_bLoaded = true;
    }

    public void ShowExpressRewardAd()
    {
        if (m_bLoaded)
        {
            m_bLoaded = false;
            Engine.Log("ad shown");
        }
    }
}
