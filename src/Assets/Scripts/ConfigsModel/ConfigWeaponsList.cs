/*
 * Holds the weapon and spell config lists edited on the asset and serves them as lookup tables
 * keyed by id. Both tables are built lazily on the first read of either property and then reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "ZombieRancho/WeaponsList", fileName = "WeaponsList")]
public class ConfigWeaponsList : ScriptableObject
{
    [Tooltip("В массиве должно быть по одной записи для каждого оружия")]
    [SerializeField] public List<WeaponConfig> weapons;

    [NonSerialized] 
    private Dictionary<ID_Weapon, WeaponConfig> dictWeapons;
    

    [Tooltip("В массиве должно быть по одной записи для каждого оружия")]
    [SerializeField] public List<SpellConfig> spells;

    [NonSerialized] 
    private Dictionary<ID_Spell, SpellConfig> dictSpells;

    public Dictionary<ID_Weapon, WeaponConfig> DictWeapons
    {
        get
        {
            TryInit();
            return dictWeapons;
        }
    }
    
    public Dictionary<ID_Spell, SpellConfig> DictSpells
    {
        get
        {
            TryInit();
            return dictSpells;
        }
    }

    private void TryInit()
    {
        // Each table is built once from its list, so later changes to weapons or spells do not
        // reach it. ToDictionary throws if two entries share an id.
        if (dictWeapons == null)
        {
            dictWeapons = weapons.ToDictionary(a => a.id);
        }
        if (dictSpells == null)
        {
            dictSpells = spells.ToDictionary(a => a.id);
        }
    }

}
