/*
 * Weapon settings: power and distance both come from per-grade arrays, indexed by the player's
 * saved upgrade level for this weapon.
 */
using System;
using UnityEngine;



[Serializable]
public class WeaponConfig
{
    public Sprite sprite;
    public ID_Weapon id;
    public PriceInCoins price;

    public float[] powerByGrade;
    public float[] distanceByGrades;

    public float currentPowerMod
    {
        get
        {
            var index = UserSaves.instance.GetWeaponUpgrade(id);
            // The index is used unclamped, so both arrays need an entry for every reachable level;
            // level 2 reads element 2.
            var powerMod = powerByGrade[index];
            return powerMod;
        }
        
    }
    
    public float currentDistance
    {
        get
        {
            var index = UserSaves.instance.GetWeaponUpgrade(id);
            var distance = distanceByGrades[index];
            return distance;
        }
        
    }
}
