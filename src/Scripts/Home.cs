/*
 * Keeps the single home object that sets HP and return damage from its current grade and shows
 * that grade's upgrade model. Start and UpdateHome read the grade, apply it to the damage receiver
 * and, unless the grade id is None, place the upgrade prefab under the grade's anchor. Death
 * disables the collider and marks the home destroyed; Resurrection reverses that, raises
 * OnResurrection and spawns a pusher.
 */
using UnityEngine;

[DefaultExecutionOrder(-10)]
public class Home : MonoBehaviour
{
    public HomeWeaponSlot firstWeaponSlot;
    public HomeWeaponSlot secondWeaponSlot;
    public Transform WeaponsSlotsRoot;
    public HomeGrade currentGrade
    {
        get
        {
            // The saved upgrade is clamped into the array: with 5 grades, upgrade 7 uses index 4
            // and a negative value uses 0.
            int currentGradeIndex = Mathf.Clamp(UserSaves.instance.HomeUpgrade,0,grades.Length - 1);
            return grades[currentGradeIndex];
        }
    }
    private bool isAnyGradeOpen
    {
        get
        {
            return currentGrade.id != ID_HomeGrade.None;
        }
    }
    public HomeGrade[] grades;
    public static Home instance;
    public Transform pointLaunchAmmo;
    public DamageReceiver damageReceiver;
    [HideInInspector]
    public bool isDestoyed;
    public GameObject resurrectionPusher;
    private GameObject instanceUpgrade;
    private float maxHP;
    private float maxDamage;
    private Collider2D m_collider;

    private void Awake()
    {
        instance = this;
        m_collider = GetComponentInChildren<Collider2D>();
    }

    private void Start()
    {
        damageReceiver.OnDeath += onHomeDestroy;
        damageReceiver.SetMaxHP(currentGrade.hp);
        damageReceiver.damageBack = currentGrade.damage;
        if (isAnyGradeOpen)
            InstanceHomeUpgrade(currentGrade);
    }

    public void UpdateHome()
    {
        damageReceiver.SetMaxHP(currentGrade.hp);
        damageReceiver.damageBack = currentGrade.damage;
        // A grade with id None keeps the previous model and only updates HP and damage.
        if (isAnyGradeOpen)
        {
            //clear old grade
            if(instanceUpgrade!=null)
                Destroy(instanceUpgrade);
            // load new grade
            InstanceHomeUpgrade(currentGrade);
        }
        // Runs after the new model has been instantiated, so the loaded grade prefabs are cleared
        // only once its scene copy exists.
        ResourcesLoader.instance.ClearHomeGradesLoaded();
    }

    private void onHomeDestroy()
    {
        Debug.Log("home was destroied");
        m_collider.enabled = false;
        isDestoyed = true;
    }

    public event System.Action OnResurrection;
    public void Resurrection()
    {
        m_collider.enabled = true;
        isDestoyed = false;
        damageReceiver.Resurrection();

        if (OnResurrection != null)
            OnResurrection();

        Instantiate(resurrectionPusher);
    }

    /// <summary>
    /// Parents the copy to the grade's anchor and resets local position and scale so it sits at the
    /// anchor's origin at unit size.
    /// </summary>
    public void InstanceHomeUpgrade(HomeGrade grade)
    {
        var source = ResourcesLoader.instance.LoadHomeUpgradePrefabByID(grade.id);
        instanceUpgrade = Instantiate(source);
        instanceUpgrade.transform.parent = grade.place;
        instanceUpgrade.transform.localPosition = Vector3.zero;
        instanceUpgrade.transform.localScale = Vector3.one;
    }
}
