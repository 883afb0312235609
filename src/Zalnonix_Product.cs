/*
 * Saved product record with a name, two correlation scores, liquid layers, a pass flag and a star
 * count. The collection screen loads it from "<level>.lv" files.
 */
using System.Collections.Generic;
using UnityEngine;

public class Zalnonix_Product
{
    public string strName;
    public int modelCorrelation;
    public int colorCorrelation;

    public List<Zalnonix_Layer> listLayer = new List<Zalnonix_Layer>();

    public bool bPass;
    public int starCount;
}
