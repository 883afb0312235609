/*
 * Drives the game through the host in tests: NewFolder points the save path at a fresh temporary
 * folder, Start routes engine logs into m_listLog and starts the host on that path, and Run feeds
 * it commands in order. Because Start hands the host the current path, NewFolder must come first.
 * PlayToDry and PlayToDone script a level from its bean's colours, and the finders read scene
 * state by object path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes through the host, one test at a time.
/// </summary>
static class Game
{
    public static List<string> m_listLog = new List<string>();

    /// <summary>
    /// A new save folder; a test may save into it before Start.
    /// </summary>
    public static void NewFolder()
    {
        // The GUID in "N" form has no dashes, so each test gets its own folder.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "balm-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
    }

    public static void Start()
    {
        // Cleared before the host starts, so the log holds only this run's lines.
        m_listLog.Clear();
        Engine.OnLog = m_listLog.Add;
        Host.Start(Application.persistentDataPath);
    }

    public static void Run(params string[] arrLine)
    {
        foreach (string strLine in arrLine)
        {
            Host.Command(strLine);
        }
    }

    /// <summary>
    /// The current level from the landing to the end of drying.
    /// </summary>
    public static void PlayToDry()
    {
        LevelBean bean = LevelManager._Inst.GetCurrentLevelInfo();
        Run("land", "wait 2.5",
            "tap Canvas/Color/Top/" + bean.listColor[0], "touch", "pour Left 2", "release",
            "tap Canvas/Color/Top/" + bean.listColor[1], "touch", "pour Right 4", "release",
            "tap Canvas/Color/Bottom/" + bean.listMini[0], "touch", "pour Top 2", "release",
            "tap Canvas/Dryer", "touch", "wait 3.5");
    }

    public static void PlayToDone()
    {
        PlayToDry();
        Run("drag -300 0", "release", "tap Canvas/Done");
    }

    public static string Level()
    {
        // The level is the name of the mould's first child.
        return GameObject.Find("Containers/Mould").transform.GetChild(0).name;
    }

    public static string Text(string strPath)
    {
        return GameObject.Find(strPath).GetComponent<Text>().text;
    }

    public static bool Active(string strPath)
    {
        // A missing object converts to false through Unity's implicit bool.
        return GameObject.Find(strPath);
    }

    public static void SaveProduct(string strName, bool bPass)
    {
        // Each product is saved under its name plus ".lv".
        Zalnonix_SaveManager.Save(strName + ".lv", new Zalnonix_Product { strName = strName, bPass = bPass });
    }
}
