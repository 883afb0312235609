/*
 * Builds a fixed catalog of bottles with names and prices at startup and shares it through a
 * static instance. Awake publishes the instance and Start fills the list, so the catalog stays
 * empty until this object's Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottleManager : MonoBehaviour
{
    [HideInInspector] public List<BottleBean> m_listBottle = new List<BottleBean>();
    public static BottleManager _inst;
    private void Awake()
    {
        _inst = this;
    }
    private void Start()
    {
        InitBottle();
    }

    private void InitBottle()
    {
        // Prices rise by 50 per bottle from 100, so bottle n costs 50 × n + 50. The first name
        // matches the default bottle of a new Zalnonix_Player.
        AddBottle("balsam_bottle_1", 100);
        AddBottle("balsam_bottle_2", 150);
        AddBottle("balsam_bottle_3", 200);
        AddBottle("balsam_bottle_4", 250);
        AddBottle("balsam_bottle_5", 300);
        AddBottle("balsam_bottle_6", 350);
        AddBottle("balsam_bottle_7", 400);
        AddBottle("balsam_bottle_8", 450);
        AddBottle("balsam_bottle_9", 500);
        AddBottle("balsam_bottle_10", 550);
        AddBottle("balsam_bottle_11", 600);
        AddBottle("balsam_bottle_12", 650);
        AddBottle("balsam_bottle_13", 700);
        AddBottle("balsam_bottle_14", 750);
        AddBottle("balsam_bottle_15", 800);
        AddBottle("balsam_bottle_16", 850);
        AddBottle("balsam_bottle_17", 900);
        AddBottle("balsam_bottle_18", 950);

    }
    private void AddBottle(string strName, int iPrice)
    {
        BottleBean data = new BottleBean();
        data.strName = strName;
        data.iPrice = iPrice;
        m_listBottle.Add(data);
    }

}
