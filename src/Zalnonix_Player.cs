/*
 * Saved player state: the coin balance and the chosen bottle, which starts as the first catalog
 * bottle.
 */
using UnityEngine;

public class Zalnonix_Player
{
    public int coins;
    public string strBottle = "balsam_bottle_1";
}
