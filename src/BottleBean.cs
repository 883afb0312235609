/*
 * Plain data record pairing a bottle name with its price.
 */
using UnityEngine;


public class BottleBean
{
    public string strName;
    public int iPrice;

}
