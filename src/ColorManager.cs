/*
 * Maps each of the eight balm colour names to an RGB Color, filled once in the constructor. Every
 * colour name used by the four levels in LevelManager is among them. GetColor indexes the
 * dictionary directly, so an unknown name throws KeyNotFoundException, and AddColor throws if a
 * name is added twice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The balm colours by name.
/// </summary>
public class ColorManager
{
    Dictionary<string, Color> m_dicColor = new Dictionary<string, Color>();

    public ColorManager()
    {
        AddColor("yellow", new Color(1.0f, 0.9f, 0.3f));
        AddColor("white", new Color(1.0f, 1.0f, 1.0f));
        AddColor("green", new Color(0.5f, 0.85f, 0.4f));
        AddColor("pink", new Color(1.0f, 0.6f, 0.75f));
        AddColor("red", new Color(0.9f, 0.2f, 0.25f));
        AddColor("blue", new Color(0.3f, 0.6f, 1.0f));
        AddColor("purple", new Color(0.6f, 0.4f, 0.9f));
        AddColor("orange", new Color(1.0f, 0.6f, 0.2f));
    }

    private void AddColor(string strName, Color cl)
    {
        m_dicColor.Add(strName, cl);
    }

    public Color GetColor(string strName)
    {
        return m_dicColor[strName];
    }
}
