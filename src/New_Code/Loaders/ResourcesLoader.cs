/*
 * Turns inspector arrays of load data into lookup dictionaries in Awake, keyed by type or upgrade
 * number. Its execution order runs that before default-order scripts look anything up. Load
 * methods return the entry's GetObject result, or log an error and return null for an unknown key.
 * Clear methods call ClearLoadedObject on every entry of one array so loaded prefabs can be
 * released by category.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[DefaultExecutionOrder(-100)]
public class ResourcesLoader : MonoBehaviour
{
    public static ResourcesLoader instance;
    public ZombieLoadData[] prefabs;
    public UILoadData[] ui;
    public UpgradedObject[] upgradesOfHome;
    public UpgradedObject[] normalWalls;
    public UpgradedObject[] destoyedWalls;
    public WeaponLoadData[] weapons;

    private Dictionary<ID_Zombie, ZombieLoadData> dictZombies;
    private Dictionary<ID_Window, UILoadData> dictUI;
    private Dictionary<int, UpgradedObject> dictUpgradesOfHome;
    private Dictionary<int, UpgradedObject> dictUpgradesOfWall;
    private Dictionary<int, UpgradedObject> dictUpgradesOfDestoyedWall;
    private Dictionary<ID_Weapon, WeaponLoadData> dictWeapons;

	private void Awake ()
	{
	    instance = this;
        // ToDictionary throws on a duplicate key, so each type or upgrade number may appear only
        // once per array.
        dictZombies = prefabs.ToDictionary(a=> a.type);
        dictUI = ui.ToDictionary(a => a.type);
        dictUpgradesOfHome = upgradesOfHome.ToDictionary(a => a.upgrade);
	    dictUpgradesOfWall = normalWalls.ToDictionary(a=>a.upgrade);
        dictUpgradesOfDestoyedWall = destoyedWalls.ToDictionary(a=>a.upgrade);
        dictWeapons = weapons.ToDictionary(a=>a.type);
    }
	
    /// <summary>
    /// Return prefab of zombie, if this zombie not have in Resources, return null
    /// </summary>
	public GameObject LoadZombiePrefabByType(ID_Zombie key)
    {
        if (dictZombies.ContainsKey(key))
            return dictZombies[key].GetObject();
        Debug.LogError("you try get access to not exist type of zombie : " + key);
        return null;
    }

    /// <summary>
    /// Indexes directly rather than checking, so a key missing from the zombie data throws
    /// KeyNotFoundException.
    /// </summary>
    public void ClearLoadedZombie(List<ID_Zombie> keys)
    {
        foreach (var key in keys)
        {
            dictZombies[key].ClearLoadedObject();
        }
    }

    public GameObject LoadUIPrefabByType(ID_Window key)
    {
        if (dictUI.ContainsKey(key))
            return dictUI[key].GetObject();
        Debug.LogError("you try get access to not exist type of ui : " + key);
        return null;
    }

    public GameObject LoadHomeUpgradePrefabByID(ID_HomeGrade id)
    {
        // The enum value is used as the upgrade number, so home upgrade entries must be numbered
        // to match ID_HomeGrade values.
        int key = (int)id;
        if (dictUpgradesOfHome.ContainsKey(key))
            return dictUpgradesOfHome[key].GetObject();
        Debug.LogError("you try get access to not exist type of ui : " + id);
        return null;
    }

    public void ClearHomeGradesLoaded()
    {
        for (int n = 0; n < upgradesOfHome.Length; n++)
        {
            upgradesOfHome[n].ClearLoadedObject();
        }
    }

    /// <summary>
    /// Walls are looked up by plain upgrade number, not by enum.
    /// </summary>
    public GameObject LoadWallPrefabByNumber(int key)
    {
        if (dictUpgradesOfWall.ContainsKey(key))
            return dictUpgradesOfWall[key].GetObject();
        Debug.LogError("you try get access to not exist type of ui : " + key);
        return null;
    }

    public void ClearWallGradeLoaded()
    {
        for (int i = 0; i < normalWalls.Length;i++)
        {
            normalWalls[i].ClearLoadedObject();
        }
    }

    public GameObject LoadDestoyedWallPrefabByNumber(int key)
    {
        if (dictUpgradesOfDestoyedWall.ContainsKey(key))
            return dictUpgradesOfDestoyedWall[key].GetObject();
        Debug.LogError("you try get access to not exist type of ui : " + key);
        return null;
    }

    public void ClearDestoyedWallGradeLoaded()
    {
        for (int i = 0; i < destoyedWalls.Length;i++)
        {
            destoyedWalls[i].ClearLoadedObject();
        }
    }

    public GameObject LoadWeaponByType(ID_Weapon key)
    {
        if (dictWeapons.ContainsKey(key))
            return dictWeapons[key].GetObject();
        Debug.LogError("you try get access to not exist type of ui : " + key);
        return null;
    }

    /// <summary>
    /// Clears every weapon entry, not only the one last loaded.
    /// </summary>
    public void ClearWeaponLoaded()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].ClearLoadedObject();
        }
    }
}
