/*
 * One layer of a product, holding the liquids it contains.
 */
using System.Collections.Generic;
using UnityEngine;

public class Zalnonix_Layer
{
    public List<Zalnonix_Liquid> listLiquid = new List<Zalnonix_Liquid>();
}
