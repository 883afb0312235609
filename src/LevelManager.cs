/*
 * Keeps a fixed list of four levels built in Awake (Lemon, Rose, Ocean and Orange, in that order)
 * and the number of the current level. Level numbers are list index plus one, and the current
 * number starts at 1. StartLevel stores its argument as given, so callers must keep it between 1
 * and the level count. Main_GameManager.StartLevel does this by wrapping any number past the end
 * back to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    [HideInInspector] public List<LevelBean> m_listLevel = new List<LevelBean>();
    public static LevelManager _Inst;
    int m_iCurrentLevel = 1;

    private void Awake()
    {
        _Inst = this;
        InitLevel();
    }

    private void InitLevel()
    {
        AddLevel("Lemon", new string[] { "yellow", "white" }, new string[] { "green" });
        AddLevel("Rose", new string[] { "pink", "red" }, new string[] { "white" });
        AddLevel("Ocean", new string[] { "blue", "white" }, new string[] { "purple" });
        AddLevel("Orange", new string[] { "orange", "yellow" }, new string[] { "red" });
    }

    private void AddLevel(string strName, string[] arrColor, string[] arrMini)
    {
        LevelBean data = new LevelBean();
        data.strName = strName;
        data.listColor.AddRange(arrColor);
        data.listMini.AddRange(arrMini);
        m_listLevel.Add(data);
    }

    /// <summary>
    /// Level numbers start at 1.
    /// </summary>
    public void StartLevel(int iLevel)
    {
        m_iCurrentLevel = iLevel;
    }

    public int GetLevelNum(string strName)
    {
        // An unknown name makes FindIndex return -1, so the result is 0. "Ocean" sits at index 2,
        // so it gives 3.
        return m_listLevel.FindIndex(data => data.strName == strName) + 1;
    }

    public int GetCurrentLevelIndex()
    {
        return m_iCurrentLevel;
    }

    public LevelBean GetCurrentLevelInfo()
    {
        // Level 1 reads list entry 0.
        return m_listLevel[m_iCurrentLevel - 1];
    }

    /// <summary>
    /// Bottles are named after their colour.
    /// </summary>
    public bool IsMini(string strBottle)
    {
        // On the Lemon level, only "green" counts as mini.
        return GetCurrentLevelInfo().listMini.Contains(strBottle);
    }
}
