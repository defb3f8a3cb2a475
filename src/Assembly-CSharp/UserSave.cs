/*
 * Holds one player's saved progress: currencies, building and weapon upgrade levels, spell
 * loadout, level-map position and per-level star results. Public arrays are the serialized form.
 * For the weapon slots and selected spells, a private list mirror is built lazily by TryInit.
 * Every mutator edits that list and then rebuilds the array from it. CloneMe makes an independent
 * copy by passing a shallow clone through the copy constructor, which reallocates every array.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
[Serializable]
public class UserSave
{


    public string currentLanguage = "Russian";
    [Header("Consumable")]
    public int ResurrectionCount;
    public int MoneyCount;
    public int moneyEarnedByFactory;

    public int Spins;
    [Header("Upgrades")]
    [Range(0,18)]
    [Tooltip("Текущее улучшение для дома: 0-N = Номер текущего улучшения")]
    public int homeUpgrade;
    /// <summary>
    /// Matches the Range attribute above, so the inspector and any code clamping against this
    /// constant agree on the top index.
    /// </summary>
    public const int maxIndexHomeUpgrade = 18;
    [Range(-1, 7)][Tooltip("Текущее улучшение для забора: 0-N = Номер текущего улучшения")]
    public int wallUpgrade;
    public const int maxIndexWallUpgrade = 7;
    [Range(0, 18)]
    [Tooltip("Текущее улучшение для магазина: 0-N = Номер текущего улучшения")]
    public int shopUpgrade;
    public const int maxIndexShopUpgrade = 18;
    [Range(0, 5)]
    public int factoryUpgrade;
    public const int maxIndexFactoryUpgrade = 5;

    [Range(1,4)]
    public int countBoxes;
    [Range(0, 56)]
    public int countBottels;
    public const int MaxCountBottels = 56;
    public long timePointStopFactoryWork;
    public long timePointGetOneSpin;

    public long timePointPurchaseSTOCK_0;
    public long timePointPurchaseSTOCK_1;
    public long timePointPurchaseSTOCK_2;
    public long timePointPurchaseSTOCK_3;
    public long timePointPurchaseSTOCK_5;
    public long timePointAnyPurchase;


    [Range(-1, 5)]
    [Tooltip("Текущие улучшения для оружия: -1 = Оружие заблокировано, 0-N = Номер текущего улучшения оружия")]
    public int[] weaponsUpgrade;
    public const int maxIndexWeaponUpgrade = 5;
    public const int minIndexWeaponUpgrade = -1;

    [Tooltip("Оружие установленное в огневые позиции")]
    public  InstaceWeapon[] instancedWeapons;

    /// <summary>
    /// Working copy of instancedWeapons, built on first use by TryInit; never serialized or copied,
    /// so it starts null after loading or cloning.
    /// </summary>
    private List<InstaceWeapon> listInstancedWeapons;

    [Range(-1,5)]
    [Tooltip("Текущие улучшения для скилов: -1 = Скилл заблокирован, 0-N = Номер текущего улучшения")]
    public int[] spellsUpgrade;
    public const int maxIndexSpellUpgrade = 5;
    public const int minIndexSpellUpgrade = -1;

    [Range(0,6)]
    [Tooltip("Количество доступных слотов для набора скилов в бой")]
    public int countSpellsSlots;
    public const int maxCountSpellSlots = 6;

    /// <summary>
    /// Indexed by the integer value of ID_Spell; holds five entries unless a loaded save supplies
    /// another length.
    /// </summary>
    public int[] spellsCount = new int[5];

    public ID_Spell[] selectedSpells;
    private List<ID_Spell> listSelectedSpells;

    [Range(0, 14)]
    [Header("Level map")]
    [Tooltip("Номер последнего открытого уровня в текущем сезоне, нумеруется от 0 до 11 включительно")]
    public int indexLastOpenLevel;
    [Range(0, 9)]
    [Tooltip("Номер последнего открытого сезона, нумеруется от 0 до 2 включительно")]
    public int indexLastOpenSeason;
    [Tooltip("Номер выделенного уровня, нумеруется от 0 до 14 включительно, значение меняется при выборе уровня на карте уровней")]
    [Range(0, 14)]
    public int indexSelectedLevel;
    [Tooltip("Номер выделенного сезона, нумеруется от 0 до 2 включительно, значение меняется при выборе сезона на карте уровней")]
    [Range(0, 9)]
    public int indexSelectedSeason;
    [Tooltip("Результаты прохождения сезонов, размер массива должен соответствавать количеству сезонов")]
    public SeasonResultsData[] seasonsResults;

    /// <summary>
    /// One more than maxIndexOfLevel, because level indices run from 0 to 14.
    /// </summary>
    public const int countLevels = 15;
    public const int maxIndexOfSeason = 9;
    public const int maxIndexOfLevel = 14;



    [HideInInspector]public bool isRecervedFirstMoney;

    public int[] completedTutorial;
    public string[] abstractKeys;

    /// <summary>
    /// Copies scalars directly and allocates new arrays, so later edits to either object do not
    /// reach the other. The private lists are left null, so TryInit rebuilds them from the copied
    /// arrays on the first mutation.
    /// </summary>
    public UserSave(UserSave other)
    {
        currentLanguage = other.currentLanguage;


        timePointGetOneSpin = other.timePointGetOneSpin;
        timePointStopFactoryWork = other.timePointStopFactoryWork;
        timePointPurchaseSTOCK_0 = other.timePointPurchaseSTOCK_0;
        timePointPurchaseSTOCK_1 = other.timePointPurchaseSTOCK_1;
        timePointPurchaseSTOCK_2 = other.timePointPurchaseSTOCK_2;
        timePointPurchaseSTOCK_3 = other.timePointPurchaseSTOCK_3;
        timePointPurchaseSTOCK_5 = other.timePointPurchaseSTOCK_5;
        timePointAnyPurchase = other.timePointAnyPurchase;
        isRecervedFirstMoney = other.isRecervedFirstMoney;


        homeUpgrade = other.homeUpgrade;
        wallUpgrade = other.wallUpgrade;
        shopUpgrade = other.shopUpgrade;

        factoryUpgrade = other.factoryUpgrade;
        countBoxes= other.countBoxes;
        countBottels= other.countBottels;

        ResurrectionCount = other.ResurrectionCount;
        MoneyCount = other.MoneyCount;
        moneyEarnedByFactory = other.moneyEarnedByFactory;

        Spins = other.Spins;

        countSpellsSlots = other.countSpellsSlots;

        indexLastOpenLevel = other.indexLastOpenLevel;
        indexLastOpenSeason = other.indexLastOpenSeason;
        indexSelectedLevel = other.indexSelectedLevel;
        indexSelectedSeason = other.indexSelectedSeason;
        //Результаты прохождения сезонов
        seasonsResults = new SeasonResultsData[other.seasonsResults.Length];
        for (int i= 0;i< seasonsResults.Length;i++)
        {
            // Each season's star array is reallocated to the source length and then filled element
            // by element.
            seasonsResults[i].countStars = new int[other.seasonsResults[i].countStars.Length];
            Array.Copy(other.seasonsResults[i].countStars, seasonsResults[i].countStars, seasonsResults[i].countStars.Length);
        }





        spellsUpgrade = new int[other.spellsUpgrade.Length];
        Array.Copy(other.spellsUpgrade, spellsUpgrade, other.spellsUpgrade.Length);

        spellsCount = new int[other.spellsCount.Length];
        Array.Copy(other.spellsCount, spellsCount, other.spellsCount.Length);

        weaponsUpgrade = new int[other.weaponsUpgrade.Length];
        Array.Copy(other.weaponsUpgrade, weaponsUpgrade, other.weaponsUpgrade.Length);

        selectedSpells = new ID_Spell[other.selectedSpells.Length];
        Array.Copy(other.selectedSpells, selectedSpells, other.selectedSpells.Length);

        completedTutorial = new int[other.completedTutorial.Length];
        Array.Copy(other.completedTutorial, completedTutorial, other.completedTutorial.Length);

        // New InstaceWeapon objects are created because ReplaceInstancedWeapon changes slot in
        // place; sharing the instances would move weapons in the source save too.
        instancedWeapons = other.instancedWeapons.Select(a => new InstaceWeapon(a.weapon, a.slot)).ToArray();

        abstractKeys = new string[other.abstractKeys.Length];
        Array.Copy(other.abstractKeys, abstractKeys, other.abstractKeys.Length);
    }

    public UserSave CloneMe()
    {
        // MemberwiseClone only copies references; the copy constructor then replaces every array
        // with a fresh one.
        return new UserSave(this.MemberwiseClone() as UserSave);
    }

    /// <summary>
    /// Safe to call repeatedly: each list is built only while it is still null. A missing
    /// instancedWeapons array is replaced by an empty one, and missing completedTutorial or
    /// abstractKeys arrays are set to empty.
    /// </summary>
    public void TryInit()
    {
        if (listSelectedSpells == null)
        {
            listSelectedSpells = selectedSpells.ToList();
        }
        if (listInstancedWeapons == null)
        {
            if (instancedWeapons == null)
            {
                instancedWeapons = new InstaceWeapon[0];
                listInstancedWeapons = new List<InstaceWeapon>();
            }
            else {
                listInstancedWeapons = instancedWeapons.ToList();
            }
        }

        if (completedTutorial == null)
            completedTutorial = new int[0];

        if (abstractKeys == null)
            abstractKeys = new string[0];
    }

    public int GetWeaponUpgrade(ID_Weapon id)
    {
        // The enum value is the array index, so weaponsUpgrade must be at least as long as the
        // highest ID_Weapon value plus one.
        return weaponsUpgrade[(int)id];
    }

    public void SetWeaponUpgrade(ID_Weapon id,int upgrade)
    {
        // Clamped to -1..5, so 7 is stored as 5 and -3 as -1 (locked).
        weaponsUpgrade[(int)id] = Mathf.Clamp(upgrade, minIndexWeaponUpgrade, maxIndexWeaponUpgrade);
    }

    public void AddInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon slot)
    {
        TryInit();
        listInstancedWeapons.Add(new InstaceWeapon(weapon, slot));
        // The array is rebuilt from the list, so direct edits to instancedWeapons made after the
        // list exists are lost on the next call.
        instancedWeapons = listInstancedWeapons.ToArray();
    }

    public void RemoveInstancedWeapon(ID_Weapon weapon,ID_SlotWeapon slot)
    {
        TryInit();
        // Drops every entry matching both weapon and slot, including duplicates.
        listInstancedWeapons = listInstancedWeapons.Where(a => a.slot != slot || a.weapon != weapon).ToList();
        instancedWeapons = listInstancedWeapons.ToArray();
    }

    public void ReplaceInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon oldSlot, ID_SlotWeapon newSlot)
    {
        TryInit();
        // Only the first entry matching both weapon and oldSlot is moved; if none matches, the
        // list is unchanged but the array is still rebuilt.
        for(int i = 0;i< listInstancedWeapons.Count;i++)
        {
            if (listInstancedWeapons[i].slot == oldSlot && listInstancedWeapons[i].weapon == weapon)
            {
                listInstancedWeapons[i].slot = newSlot;
                break;
            }
        }
        instancedWeapons = listInstancedWeapons.ToArray();
    }

    public InstaceWeapon GetInstancedWeapon(int index)
    {
        return instancedWeapons[index];
    }

    public int CountInstancedWeapon
    {
        get { return instancedWeapons.Length; }
    }

    public bool IsSlotContainsInstancedWeapon(ID_SlotWeapon slot)
    {
        return instancedWeapons.Any((a) => a.slot == slot);
    }

    public ID_Weapon GetInstancedWeaponForSlot(ID_SlotWeapon slot)
    {
        // First throws InvalidOperationException when no entry uses the slot, so check
        // IsSlotContainsInstancedWeapon first.
        return instancedWeapons.First((a) => a.slot == slot).weapon;
    }

    public int GetSpellUpgrade(ID_Spell type )
    {
        return spellsUpgrade[(int)type];
    }

    public void SetSpellUpgrade(ID_Spell type, int upgrade)
    {
        // Same clamp as weapons: values fall into -1..5.
        spellsUpgrade[(int)type] = Mathf.Clamp(upgrade, minIndexSpellUpgrade,maxIndexSpellUpgrade);
    }

    public void SetCountSpells(ID_Spell type, int count)
    {
        // Stored as given, with no range check.
        spellsCount[(int)type] = count;
    }

    public int GetCountSpells(ID_Spell type)
    {
        return spellsCount[(int)type];
    }

    public void AddSelectedSpell(ID_Spell type)
    {
        TryInit();
        listSelectedSpells.Add(type);
        selectedSpells = listSelectedSpells.ToArray();
    }

    public void RemoveSelectedSpell(ID_Spell type)
    {
        TryInit();
        // List.Remove drops only the first occurrence of the spell, so a duplicated spell keeps
        // its other copies.
        listSelectedSpells.Remove(type);
        selectedSpells = listSelectedSpells.ToArray();

    }

    public void ReplaceSelectedSpell(int indexReplaced, ID_Spell id)
    {
        TryInit();
        // indexReplaced must be below the current list count, or the list indexer throws.
        listSelectedSpells[indexReplaced] = id;
        selectedSpells = listSelectedSpells.ToArray();
    }

    public ID_Spell GetSelectedSpell(int index)
    {
        return selectedSpells[index];
    }

    public int CountSelectedSpells
    {
        get { return selectedSpells.Length; }
    }

    /// <summary>
    /// At the last level (14), the level index wraps to 0. The season advances only when the player
    /// is playing the newest open season, capped at 9. For example, last open 14, selected season 2
    /// and last open season 2 gives level 0 and season 3. Otherwise the level simply increments, as
    /// in 3 to 4.
    /// </summary>
    public void OpenNextLevel()
    {
        if (indexLastOpenLevel==maxIndexOfLevel)
        {
            indexLastOpenLevel = 0;
            if (indexSelectedSeason == indexLastOpenSeason)
            {
                indexLastOpenSeason = Mathf.Clamp((indexLastOpenSeason + 1), 0, maxIndexOfSeason);
            }
        }
        else
        {
            indexLastOpenLevel = Mathf.Clamp((indexLastOpenLevel + 1), 0, maxIndexOfLevel);
        }
    }


    public int GetCountStarsForLevel(int level ,int season)
    {
        return seasonsResults[season].countStars[level];
    }

    public int GetCountRecervedStarsEver()
    {
        // Sums only positive entries, so star arrays [3, 0, -1, 2] add 5.
        int count = 0;
        for (int i = 0; i < seasonsResults.Length; i++)
        {
            for (int j = 0; j < seasonsResults[i].countStars.Length; j++)
            {
                if (seasonsResults[i].countStars[j] > 0)
                    count += seasonsResults[i].countStars[j];
            }
        }
        return count;
    }

    public void SetCountStarsForLevel(int level, int season, byte countStars)
    {
        // Keeps the best result: with 2 stored, passing 1 leaves 2 and passing 3 stores 3.
        if (countStars > seasonsResults[season].countStars[level])
        {
            seasonsResults[season].countStars[level] = countStars;
        }
    }
}

/// <summary>
/// A reference type whose slot is mutable; UserSave relies on this when moving a weapon between
/// slots.
/// </summary>
[Serializable]
public class InstaceWeapon
{
    public ID_Weapon weapon;
    public ID_SlotWeapon slot;

    public InstaceWeapon(ID_Weapon id_weapon, ID_SlotWeapon id_slot)
    {
        weapon = id_weapon;
        slot = id_slot;
    }
}
