/*
 * Keeps the player's whole progress in one lazily created shared instance. The constructor loads
 * the saved object from the persistent data folder, or falls back to a default JSON asset. Every
 * setter writes the change back and then raises its event. Most members pass straight through to
 * the saved object, but a few add rules: upgrade levels are clamped, the factory's bottle count is
 * derived from the clock, and level progress decides what is open. Because each setter saves
 * before notifying, a change is on disk before any listener runs.
 */
using System;
using System.Linq;
using UnityEngine;

public class UserSaves
{
    private const string fileName = "UserSave";

    private static UserSaves s_Instance;
    /// <summary>
    /// Created on first access, so the first caller pays for loading the save file.
    /// </summary>
    public static UserSaves instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new UserSaves();
            }
            return s_Instance;
        }
    }

    private FileTool<UserSave> fileTool;
    private UserSave save;

    public event Action OnMoneyChanged;
    public event Action OnSpinsChanged;
    public event Action OnResurrectionChanged;
    public event Action OnChangeCountBottels;
    public event Action<int> OnChangeHomeGrade;
    public event Action<int> OnChangeWallGrade;
    public event Action<int> OnChangeShopGrade;
    public event Action<ID_Weapon> OnChangeWeaponGrade;
    public event Action<int> OnChangeSelectedLevel;
    public event Action<int> OnChangeSelectedSeason;
    public event Action<ID_Spell, int> OnChangeCountSpells;
    public event Action<ID_Spell[]> OnChangeSelectedSpells;
    public event Action OnInstanceWeapon;
    public event Action OnCompleteAllLevels;

    private UserSaves()
    {
        fileTool = new FileTool<UserSave>(Application.persistentDataPath, fileName);
        save = fileTool.Load();
        // When the load yields null, the default comes from a TextAsset in Resources that has the
        // same name as the save file.
        if (save == null)
        {
            // Новый игрок получает сохранение по умолчанию
            save = JsonUtility.FromJson<UserSave>(Resources.Load<TextAsset>(fileName).text);
        }
        // TryInit runs on both paths, and again after a JSON import, before any property reads the
        // data.
        save.TryInit();
    }

    private void Save()
    {
        fileTool.Save(save);
    }

    public int Money
    {
        get { return save.MoneyCount; }
        // No clamp is applied, so callers must check the balance first, as PriceInCoins allows
        // through EnoughForPurchase.
        set
        {
            save.MoneyCount = value;
            Save();
            if (OnMoneyChanged != null)
                OnMoneyChanged();
        }
    }

    public int Spins
    {
        get { return save.Spins; }
        set
        {
            save.Spins = value;
            Save();
            if (OnSpinsChanged != null)
                OnSpinsChanged();
        }
    }

    public int CountResurrection
    {
        get { return save.ResurrectionCount; }
        set
        {
            save.ResurrectionCount = value;
            Save();
            if (OnResurrectionChanged != null)
                OnResurrectionChanged();
        }
    }

    public int MoneyEarnedByFactory
    {
        get { return save.moneyEarnedByFactory; }
        set
        {
            save.moneyEarnedByFactory = value;
            Save();
        }
    }

    public int HomeUpgrade
    {
        get { return save.homeUpgrade; }
        set
        {
            // The event receives the clamped level. HomeUpgrade++ at the top leaves the level
            // unchanged, but it still saves and fires.
            save.homeUpgrade = Mathf.Clamp(value, 0, UserSave.maxIndexHomeUpgrade);
            Save();
            if (OnChangeHomeGrade != null)
                OnChangeHomeGrade(save.homeUpgrade);
        }
    }

    public int WallUpgrade
    {
        get { return save.wallUpgrade; }
        set
        {
            // The lower bound is ID_Wall.NoExist cast to int.
            save.wallUpgrade = Mathf.Clamp(value, (int)ID_Wall.NoExist, UserSave.maxIndexWallUpgrade);
            Save();
            if (OnChangeWallGrade != null)
                OnChangeWallGrade(save.wallUpgrade);
        }
    }

    public int ShopUpgrade
    {
        get { return save.shopUpgrade; }
        set
        {
            save.shopUpgrade = Mathf.Clamp(value, 0, UserSave.maxIndexShopUpgrade);
            Save();
            if (OnChangeShopGrade != null)
                OnChangeShopGrade(save.shopUpgrade);
        }
    }

    public int FactoryUpgrade
    {
        get { return save.factoryUpgrade; }
        set
        {
            // The bottle count is read before the change and written back after it. This keeps the
            // bottles already made and recomputes only the time to fill the rest at the new rate.
            // The write goes through CountBottels, which saves and raises its event.
            int countBottels = CountBottels;
            save.factoryUpgrade = Mathf.Clamp(value, 0, UserSave.maxIndexFactoryUpgrade);
            CountBottels = countBottels;
        }
    }

    public int CountBoxes
    {
        get { return save.countBoxes; }
        set
        {
            // This uses the same capture and rewrite as FactoryUpgrade, so adding boxes raises
            // capacity without losing finished bottles.
            int countBottels = CountBottels;
            save.countBoxes = value;
            CountBottels = countBottels;
        }
    }

    // Завод делает бутылки, пока ящики не полны: timePointStopFactoryWork - момент, когда они будут полны
    public int CountBottels
    {
        get
        {
            // Both times are file times in 100 ns units, the same unit as TimeSpan ticks.
            long ticksToStop = save.timePointStopFactoryWork - DateTime.Now.ToFileTime();
            // Missing bottles are rounded up. With 60 s per bottle and the stop point 150 s away,
            // 2.5 rounds to 3, so a capacity of 10 shows 7. Past the stop point the count is the
            // full capacity.
            int notMadeYet = ticksToStop > 0 ? (int)Math.Ceiling((double)ticksToStop / TicksForOneBottel) : 0;
            return Math.Max(MaxCountBottels - notMadeYet, 0);
        }
        set
        {
            save.countBottels = value;
            // The stop point makes the getter return value right now. With capacity 10 and value
            // 4, it lies 6 bottle-times ahead. A value above capacity puts it in the past, so the
            // full capacity is reported.
            save.timePointStopFactoryWork = DateTime.Now.ToFileTime() + (MaxCountBottels - value) * TicksForOneBottel;
            Save();
            if (OnChangeCountBottels != null)
                OnChangeCountBottels();
        }
    }

    private int MaxCountBottels
    {
        // Capacity is boxes times bottles per box, capped at the overall maximum.
        get { return Math.Min(save.countBoxes * GameConfig.AmountOfBox, UserSave.MaxCountBottels); }
    }

    // каждый уровень завода делает бутылку быстрее
    private long TicksForOneBottel
    {
        // With 60 seconds per bottle, factory level 2 divides by 3, giving 20 seconds per bottle;
        // integer division drops any leftover ticks.
        get { return TimeSpan.FromSeconds(GameConfig.secondsForOneBottel).Ticks / (save.factoryUpgrade + 1); }
    }

    public long TimePointGetOneSpin
    {
        get { return save.timePointGetOneSpin; }
        set
        {
            save.timePointGetOneSpin = value;
            Save();
        }
    }

    public long TimePointAnyPurchase
    {
        get { return save.timePointAnyPurchase; }
        set
        {
            save.timePointAnyPurchase = value;
            Save();
        }
    }

    public long TimePointPurchaseSTOCK_0
    {
        get { return save.timePointPurchaseSTOCK_0; }
        set
        {
            save.timePointPurchaseSTOCK_0 = value;
            Save();
        }
    }

    public long TimePointPurchaseSTOCK_1
    {
        get { return save.timePointPurchaseSTOCK_1; }
        set
        {
            save.timePointPurchaseSTOCK_1 = value;
            Save();
        }
    }

    public long TimePointPurchaseSTOCK_2
    {
        get { return save.timePointPurchaseSTOCK_2; }
        set
        {
            save.timePointPurchaseSTOCK_2 = value;
            Save();
        }
    }

    public long TimePointPurchaseSTOCK_3
    {
        get { return save.timePointPurchaseSTOCK_3; }
        set
        {
            save.timePointPurchaseSTOCK_3 = value;
            Save();
        }
    }

    public long TimePointPurchaseSTOCK_5
    {
        get { return save.timePointPurchaseSTOCK_5; }
        set
        {
            save.timePointPurchaseSTOCK_5 = value;
            Save();
        }
    }

    public string CurrentLanguage
    {
        get { return save.currentLanguage; }
        set
        {
            save.currentLanguage = value;
            Save();
        }
    }

    public int CountSpellsSlots
    {
        get { return save.countSpellsSlots; }
        set
        {
            save.countSpellsSlots = value;
            Save();
        }
    }

    #region Weapons
    public int CountWeaponTypes
    {
        get { return save.weaponsUpgrade.Length; }
    }

    public int GetWeaponUpgrade(ID_Weapon id)
    {
        return save.GetWeaponUpgrade(id);
    }

    public void SetWeaponUpgrade(ID_Weapon id, int upgrade)
    {
        save.SetWeaponUpgrade(id, upgrade);
        Save();
        if (OnChangeWeaponGrade != null)
            OnChangeWeaponGrade(id);
    }

    public void UpgradeWeapon(ID_Weapon id)
    {
        // This goes through SetWeaponUpgrade, so it saves and fires OnChangeWeaponGrade with the
        // weapon id.
        SetWeaponUpgrade(id, GetWeaponUpgrade(id) + 1);
    }

    public int CountInstancedWeapon
    {
        get { return save.CountInstancedWeapon; }
    }

    public void AddInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon slot)
    {
        save.AddInstancedWeapon(weapon, slot);
        Save();
        if (OnInstanceWeapon != null)
            OnInstanceWeapon();
    }

    public void RemoveInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon slot)
    {
        save.RemoveInstancedWeapon(weapon, slot);
        Save();
        if (OnInstanceWeapon != null)
            OnInstanceWeapon();
    }

    public void ReplaceInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon oldSlot, ID_SlotWeapon newSlot)
    {
        // Saves but raises no event.
        save.ReplaceInstancedWeapon(weapon, oldSlot, newSlot);
        Save();
    }

    public bool IsSlotContainsInstancedWeapon(ID_SlotWeapon slot)
    {
        return save.IsSlotContainsInstancedWeapon(slot);
    }

    public ID_Weapon GetInstancedWeaponForSlot(ID_SlotWeapon slot)
    {
        return save.GetInstancedWeaponForSlot(slot);
    }
    #endregion

    #region Spells
    public int CountSpellTypes
    {
        get { return save.spellsUpgrade.Length; }
    }

    public int GetSpellUpgrade(ID_Spell id)
    {
        return save.GetSpellUpgrade(id);
    }

    public void UpgradeSpell(ID_Spell id)
    {
        // Saves but raises no event, unlike SetCountSpells.
        save.SetSpellUpgrade(id, save.GetSpellUpgrade(id) + 1);
        Save();
    }

    public int GetCountSpells(ID_Spell id)
    {
        return save.GetCountSpells(id);
    }

    public void SetCountSpells(ID_Spell id, int count)
    {
        save.SetCountSpells(id, count);
        Save();
        if (OnChangeCountSpells != null)
            OnChangeCountSpells(id, count);
    }

    public void AddCountSpell(ID_Spell id, int count)
    {
        // Adds to the current count through SetCountSpells; a negative count subtracts.
        SetCountSpells(id, GetCountSpells(id) + count);
    }

    public int CountSelectedSpells
    {
        get { return save.CountSelectedSpells; }
    }

    public ID_Spell GetSelectedSpell(int index)
    {
        return save.GetSelectedSpell(index);
    }

    public bool IsSpellSelected(ID_Spell id)
    {
        return save.selectedSpells.Contains(id);
    }

    public void AddSelectedSpell(ID_Spell id)
    {
        save.AddSelectedSpell(id);
        Save();
        if (OnChangeSelectedSpells != null)
            OnChangeSelectedSpells(save.selectedSpells);
    }

    public void RemoveSelectedSpell(ID_Spell id)
    {
        save.RemoveSelectedSpell(id);
        Save();
        if (OnChangeSelectedSpells != null)
            OnChangeSelectedSpells(save.selectedSpells);
    }
    #endregion

    #region Levels
    public int IndexLastOpenSeason
    {
        get { return save.indexLastOpenSeason; }
    }

    public int IndexSelectedLevel
    {
        get { return save.indexSelectedLevel; }
        set
        {
            save.indexSelectedLevel = value;
            Save();
            if (OnChangeSelectedLevel != null)
                OnChangeSelectedLevel(value);
        }
    }

    public int IndexSelectedSeason
    {
        get { return save.indexSelectedSeason; }
        set
        {
            save.indexSelectedSeason = value;
            Save();
            if (OnChangeSelectedSeason != null)
                OnChangeSelectedSeason(value);
        }
    }

    public bool IsOpened(int level, int season)
    {
        // Every level of an earlier season is open, but in the last open season only levels up to
        // indexLastOpenLevel are. With season 1 level 3 as the last open, (5, 0) and (3, 1) are
        // open and (4, 1) is not.
        return season < save.indexLastOpenSeason
            || (season == save.indexLastOpenSeason && level <= save.indexLastOpenLevel);
    }

    public bool IsSelected(int level, int season)
    {
        return level == save.indexSelectedLevel && season == save.indexSelectedSeason;
    }

    // Открывает следующий уровень, если пройден последний открытый (и он не последний в игре)
    public void OpenNextLevel()
    {
        // Progress moves only when the level just played is the frontier, so replaying an earlier
        // level opens nothing. The final level of the final season never advances.
        bool isLastOpened = save.indexSelectedLevel == save.indexLastOpenLevel
            && save.indexSelectedSeason == save.indexLastOpenSeason;
        bool isLastInGame = save.indexSelectedLevel == UserSave.maxIndexOfLevel
            && save.indexSelectedSeason == UserSave.maxIndexOfSeason;
        if (isLastOpened && !isLastInGame)
        {
            save.OpenNextLevel();
            Save();
        }
    }

    public void SelectNextLevel()
    {
        // After a season's last level, selection wraps to level 0 of the next season. The level is
        // set first, so OnChangeSelectedLevel fires with 0 while the season still holds its old
        // value.
        if (save.indexSelectedLevel < UserSave.maxIndexOfLevel)
        {
            IndexSelectedLevel++;
        }
        else if (save.indexSelectedSeason < UserSave.maxIndexOfSeason)
        {
            IndexSelectedLevel = 0;
            IndexSelectedSeason++;
        }
        else if (OnCompleteAllLevels != null)
        {
            // At the final level of the final season nothing changes; only OnCompleteAllLevels
            // fires.
            OnCompleteAllLevels();
        }
    }

    public int GetCountStarsForLevel(int level, int season)
    {
        return save.GetCountStarsForLevel(level, season);
    }

    public int GetCountRecervedStarsEver()
    {
        return save.GetCountRecervedStarsEver();
    }

    public void SetCountStarsForCurrentLevel(byte countStars)
    {
        save.SetCountStarsForLevel(save.indexSelectedLevel, save.indexSelectedSeason, countStars);
        Save();
    }

    // -1 звезд = уровень ни разу не пройден
    public int CountCompletedLevels
    {
        get { return save.seasonsResults.Sum(a => a.countStars.Count(stars => stars >= 0)); }
    }
    #endregion

    #region Tutorials and states
    public bool IsTutorialCompleted(int id)
    {
        return save.completedTutorial.Contains(id);
    }

    public void SetTutorialAsCompleted(int id)
    {
        if (!IsTutorialCompleted(id))
        {
            // The array is rebuilt with the id appended, and the check above keeps it free of
            // duplicates.
            save.completedTutorial = save.completedTutorial.Append(id).ToArray();
            Save();
        }
    }

    public void SetTutorialAsNotCompleted(int id)
    {
        if (IsTutorialCompleted(id))
        {
            // Filtering removes every copy of the id.
            save.completedTutorial = save.completedTutorial.Where(a => a != id).ToArray();
            Save();
        }
    }

    public bool GetAbstractStringState(string key)
    {
        return save.abstractKeys.Contains(key);
    }

    public void SetAbstractStringState(bool state, string key)
    {
        // When the state is unchanged, nothing is rebuilt or saved.
        if (state == GetAbstractStringState(key))
            return;
        save.abstractKeys = state ? save.abstractKeys.Append(key).ToArray() : save.abstractKeys.Where(a => a != key).ToArray();
        Save();
    }
    #endregion

    public string GetSavedDataAsJsonString()
    {
        return JsonUtility.ToJson(save);
    }

    // Заменяет весь прогресс игрока (например, сохранением из облака)
    public void SetSavedDataFromJsonString(string json)
    {
        // Replaces the whole save and writes it to disk, but raises none of the change events.
        save = JsonUtility.FromJson<UserSave>(json);
        save.TryInit();
        Save();
    }
}
