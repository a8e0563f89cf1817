/*
 * Collects every PowerUp component on the AllPowerUps object into a list during Awake. The weapon
 * and upgrade menus build one row per entry in that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupManager : Singleton<PowerupManager>
{
    public GameObject AllPowerUps;

    public List<PowerUp> powerups;

    void Awake()
    {
        powerups = new List<PowerUp>();
        foreach (PowerUp pup in AllPowerUps.GetComponents<PowerUp>())
        {
            powerups.Add(pup);
        }
    }
}
