/*
 * Reads and writes the game's persistent data as JSON files in Application.persistentDataPath
 * using LitJson. Products go to files named by the caller, the player to "Player" and settings to
 * "config". Each loader returns null when its file is missing, so callers must handle a first run.
 * Other helpers list, count and test for files there, and UnlockBottle writes an empty marker
 * file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

public class Zalnonix_SaveManager : MonoBehaviour
{
    /// <summary>
    /// 保存产品
    /// </summary>
    public static void Save(string strFileName, Zalnonix_Product data)
    {
        //寫入檔案數據
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/" + strFileName);
        // The writer opened above truncates any existing file, so each save replaces the whole
        // record.
        string json = JsonMapper.ToJson(data);
        sw.Write(json);
        sw.Flush();
        sw.Close();
    }
    public static void UnlockBottle(string strName)
    {
        //寫入檔案數據
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/" + strName);
        // Nothing is written, so the result is a zero-length file whose existence IsExist can
        // report.
        sw.Flush();
        sw.Close();
    }
    /// <summary>
    ///加载
    /// </summary>
    public static Zalnonix_Product Load(string strFileName)
    {
        string strPath = Application.persistentDataPath + "/" + strFileName;
        if (File.Exists(strPath))
        {
            using StreamReader sr = new StreamReader(strPath);
            // The whole file is read and parsed at once. Parse errors are not caught here and
            // reach the caller.
            Zalnonix_Product data = JsonMapper.ToObject<Zalnonix_Product>(sr.ReadToEnd());
            return data;
        }
        else
        {
            return null;
        }


    }
    public static Zalnonix_Player LoadPlayer()
    {
        string strPath = Application.persistentDataPath + "/" + "Player";
        if (File.Exists(strPath))
        {
            using StreamReader sr = new StreamReader(strPath);
            Zalnonix_Player data = JsonMapper.ToObject<Zalnonix_Player>(sr.ReadToEnd());
            return data;
        }
        else
        {
            return null;
        }


    }
    public static void SavePlayer(Zalnonix_Player data)
    {
        //寫入檔案數據
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Player");
        string json = JsonMapper.ToJson(data);
        sw.Write(json);
        sw.Close();

    }
    //获取外部文件
    public static List<string> GetFileName(string ex)
    {
        string fileP = Application.persistentDataPath + "/";
        List<string> lis = new List<string>();
        int i;
        DirectoryInfo directory = new DirectoryInfo(fileP);
        // Returns names only, without the directory. With ex "lv" the pattern is "*.lv".
        for (i = 0; i < directory.GetFiles("*." + ex).Length; i++)
            lis.Add(directory.GetFiles("*." + ex)[i].Name);
        return lis;
    }
    //获取数量
    public static int GetCount(string ex)
    {
        // Uses the same pattern as GetFileName but returns only the count.
        return new DirectoryInfo(Application.persistentDataPath + "/").GetFiles("*." + ex).Length;
    }
    //是否存在文件
    public static bool IsExist(string strFile)
    {
        return File.Exists(Application.persistentDataPath + "/" + strFile);
    }

    public static void SaveConfig(Zalnonix_Config data)
    {
        //寫入檔案數據
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/" + "config");
        string json = JsonMapper.ToJson(data);
        sw.Write(json);
        sw.Flush();
        sw.Close();
    }
    public static Zalnonix_Config LoadConfig()
    {
        string strPath = Application.persistentDataPath + "/" + "config";
        if (File.Exists(strPath))
        {
            using StreamReader sr = new StreamReader(strPath);
            Zalnonix_Config data = JsonMapper.ToObject<Zalnonix_Config>(sr.ReadToEnd());
            return data;
        }
        else
        {
            return null;
        }


    }
}
