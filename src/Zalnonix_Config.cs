/*
 * Settings record holding sound and vibration switches, stored as JSON.
 */
using UnityEngine;

public class Zalnonix_Config
{
    public bool bSound;
    public bool bVibration;
}
