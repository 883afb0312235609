using System.Collections.Generic;

/// <summary>
/// A level: its name (no '_' in it), the top row's colours and the mini bottles' colours.
/// </summary>
public class LevelBean
{
    public string strName;
    public List<string> listColor = new List<string>();
    public List<string> listMini = new List<string>();
}
