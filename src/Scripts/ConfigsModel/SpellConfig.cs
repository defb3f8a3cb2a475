/*
 * Spell settings: the current power modifier is read from powerByGrade at the player's saved
 * upgrade level, clamped between 0 and 99.
 */
using UnityEngine;

[System.Serializable]
public class SpellConfig
{
    public ID_Spell id;
    public Sprite sprite;

    public float[] powerByGrade;

    public float currentPowerMod
    {
        get
        {
            var index = UserSaves.instance.GetSpellUpgrade(id);
            var limitByIndexArray = Mathf.Clamp(index, 0, 99);
            var powerMod = powerByGrade[limitByIndexArray];
            return powerMod;
        }
    }
}
