/*
 * One liquid: a name, an RGB colour as doubles, and a vertical scale.
 */
using UnityEngine;

public class Zalnonix_Liquid
{
    public string strName;
    public double r, g, b;
    public double scaleY;
}
