// Stand-in for the reward-ad service, not rebuilt: one ad is loaded at a time, and showing it is
// only told.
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

    public void LoadExpressRewardAd()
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
