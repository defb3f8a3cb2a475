/*
 * UI control for one spell type. It shows the saved count and shows itself only while UserSaves
 * has the spell selected. On use it spawns the impact prefab, passes the config power modifier to
 * the spawned parts, takes one charge and starts the reload. A coroutine sets isReloaded, and
 * Update drains the indicator and clears the flag by elapsed time, because the coroutine stops if
 * the object is disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UISpellBase : MonoBehaviour
{
    public ConfigWeaponsList configBalance;

    public ID_Spell idSpell;

    [SerializeField]
    Text countSpellsText;

    [SerializeField]
    GameObject prefabImpact;

    [SerializeField]
    protected Image reloadIndicator;

    [SerializeField]
    float timeReload;

    /// <summary>
    /// True while the spell is reloading and cannot be used.
    /// </summary>
    bool isReloaded;

    [SerializeField]
    Vector2 offsetSpawnPosition = Vector2.zero;

    /// <summary>
    /// Time.time of the last reload start; -1 before any use.
    /// </summary>
    float timeUseSpell = -1;

    public SpellConfig config
    {
        get => configBalance.DictSpells[idSpell];
    }

    int countSpells
    {
        get => userSaves.GetCountSpells(idSpell);
        set => userSaves.SetCountSpells(idSpell, value);
    }

    float progressReload
    {
        // Fraction of the reload elapsed: with timeReload 2 and 1 second since use it gives 0.5,
        // so the indicator shows 0.5.
        get => (Time.time - timeUseSpell) / timeReload;
    }

    protected virtual bool isReadyToUse
    {
        get => !isReloaded && ExistSpells;
    }

    bool ExistSpells
    {
        get => countSpells > 0;
    }

    static UserSaves userSaves
    {
        get => UserSaves.instance;
    }

    protected virtual void Awake()
    {
        userSaves.OnChangeSelectedSpells += OnChangeSelectedSpells;
        userSaves.OnChangeCountSpells += OnChangeCountSpell;
    }

    protected virtual void OnDestroy()
    {
        userSaves.OnChangeSelectedSpells -= OnChangeSelectedSpells;
        userSaves.OnChangeCountSpells -= OnChangeCountSpell;
    }

    void OnEnable()
    {
        // With no reload time Update never touches the indicator, so it is cleared here.
        if (timeReload == 0)
        {
            reloadIndicator.fillAmount = 0;
        }
    }

    protected virtual void Start()
    {
        reloadIndicator.fillAmount = 0;
        UpdateUI();
        UpdateActiveState();
    }

    void Update()
    {
        if (isReloaded && timeReload > 0)
        {
            reloadIndicator.fillAmount = 1 - progressReload;
            // корутина перезарядки останавливается, если объект выключали
            isReloaded = progressReload < 1;
        }
    }

    public void TryUseSpell(Vector2 position, Quaternion rotation, Vector2 destination)
    {

        GameObject spell = TryUseSpell(position,rotation);
        // Null means the spell was not ready, so nothing is launched.
        if (spell!=null)
        {
            Projectile proj = spell.GetComponent<Projectile>();
            proj.LaunchToTarget(destination);
            proj.modPower = config.currentPowerMod;
        }

    }

    public GameObject TryUseSpell(Vector2 position, Quaternion rotation)
    {

        if (isReadyToUse)
        {
            Vector3 spawnPosition = position + offsetSpawnPosition;
            GameObject spell = Instantiate(prefabImpact, spawnPosition, rotation);

            TriggerInvoker tiggerInvoke = spell.GetComponent<TriggerInvoker>();
            if (tiggerInvoke!=null)
            {
                tiggerInvoke.powerMod = config.currentPowerMod;
            }

            // Every impact and spawner in the spawned hierarchy gets the same power modifier as
            // the root trigger.
            ImpactBase[] impacts = spell.GetComponentsInChildren<ImpactBase>();
            for (int i = 0; i < impacts.Length; i++)
            {
                impacts[i].powerMod = config.currentPowerMod;
            }

            ObjectSpawner[] spawners = spell.GetComponentsInChildren<ObjectSpawner>();
            for (int i = 0; i < spawners.Length; i++)
            {
                spawners[i].powerMod = config.currentPowerMod;
            }


            // A zero reload time skips the coroutine, so the spell can be reused at once while
            // charges remain.
            if (timeReload > 0)
            {
                StartCoroutine(Reload());
            }

            // Subclasses may override this; the base version spends one charge and refreshes the
            // count.
            OnUseSpell();
            return spell;
        }
        Debug.Log("spell now is reloaded");
        return null;

    }

    public void TryUseSpell()
    {
        TryUseSpell(Vector3.zero,Quaternion.identity);
    }

    protected virtual void OnUseSpell()
    {
        countSpells--;
        UpdateUI();
    }

    IEnumerator Reload()
    {
        timeUseSpell = Time.time;
        // Set before waiting so isReadyToUse blocks reuse for timeReload seconds.
        isReloaded = true;

        yield return new WaitForSeconds(timeReload);

        isReloaded = false;
    }

    public void UpdateUI()
    {
        countSpellsText.text = countSpells.ToString();
    }

    void UpdateActiveState()
    {
        // Deactivating the whole GameObject also stops Update while the spell is unselected.
        SetActiveContent(userSaves.IsSpellSelected(idSpell));
    }

    public void SetActiveContent(bool active)
    {
        gameObject.SetActive(active);
    }

    void OnChangeSelectedSpells(ID_Spell[] selectedSpells)
    {
        UpdateActiveState();
    }

    void OnChangeCountSpell(ID_Spell id, int countAmmo)
    {
        // Ignores count changes for other spells.
        if (id == idSpell)
        {
            UpdateUI();
        }
    }

}
