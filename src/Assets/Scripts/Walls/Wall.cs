/*
 * A single wall whose normal and destroyed graphics are prefabs chosen by the saved upgrade level,
 * with a collider that follows that level. When its DamageReceiver dies, it plays an effect,
 * disables collision and shows the wreckage. RestoreNormalWall reverses this and resurrects the
 * receiver. Upgrading raises the saved level, rebuilds the graphics and clears the loader's wall
 * prefab caches.
 */
using UnityEngine;

/// <summary>
/// Earlier execution order sets Wall.instance in Awake before default-order scripts, such as
/// ProjectileMelee's Start, read it.
/// </summary>
[DefaultExecutionOrder(-10)]
public class Wall : MonoBehaviour {

    public static Wall instance;

    [SerializeField]
    Transform DestroySpritePlace;

    [SerializeField]
    Transform NormalSpritePlace;

    public DamageReceiver damageReceiver;
    public Transform takeDamagePoint;

    GameObject nomalWallGrapics;

    public GameObject prefabFXDestoroy;

    /// <summary>
    /// Looked up on every read, so it always follows the current saved upgrade level.
    /// </summary>
    GameObject prefabDestoyedWall { get => ResourcesLoader.instance.LoadDestoyedWallPrefabByNumber (UserSaves.instance.WallUpgrade); }

    GameObject destroyedWallGrapics;

    bool isDestoyed = false;
    /// <summary>
    /// False after the wall is destroyed, or when the saved level is NoExist.
    /// </summary>
    public bool isExistWall {
        get { return !isDestoyed && (UserSaves.instance.WallUpgrade != (int) ID_Wall.NoExist); }
    }

    private void Awake () {
        instance = this;
    }

    private void OnEnable () {
        damageReceiver.OnHpChanged += OnHpChanged;
    }

    private void OnDisable () {
        damageReceiver.OnHpChanged -= OnHpChanged;
    }

    /// <summary>
    /// With the ElectricFence upgrade, each HP change fires "GetHitElectro" on the Animator of the
    /// last damage source, if one is recorded.
    /// </summary>
    private void OnHpChanged () {
        if (UserSaves.instance.WallUpgrade == (int) ID_Wall.ElectricFence)
            if (damageReceiver.lastSourceDamage != null) {
                damageReceiver.lastSourceDamage.GetComponent<Animator> ().SetTrigger ("GetHitElectro");
            }
    }

    void Start () {
        InstanceNormalWall ();
        damageReceiver.OnDeath += OnDestoryWall;
        UpdateStateWall ();
    }

    /// <summary>
    /// The collider is enabled only when the saved level is not NoExist.
    /// </summary>
    private void UpdateStateWall () {
        GetComponent<Collider2D> ().enabled = UserSaves.instance.WallUpgrade != (int) ID_Wall.NoExist;
    }

    /// <summary>
    /// For example, level 1 becomes 2, and the level 2 prefab replaces the current normal graphics.
    /// </summary>
    public void UpGradeWall () {
        UserSaves.instance.WallUpgrade += 1;
        UpdateWall ();
    }

    private void UpdateWall () {
        if (nomalWallGrapics != null) {
            Destroy (nomalWallGrapics);
        }
        InstanceNormalWall ();
        UpdateStateWall ();

        ResourcesLoader.instance.ClearWallGradeLoaded ();
        ResourcesLoader.instance.ClearDestoyedWallGradeLoaded ();
    }

    public void InstanceNormalWall () {
        // At NoExist nothing is instantiated and nomalWallGrapics stays as it was.
        if (UserSaves.instance.WallUpgrade != (int) ID_Wall.NoExist) {
            if (destroyedWallGrapics != null){
            Destroy (destroyedWallGrapics);
            }
            GameObject wallPrefab = ResourcesLoader.instance.LoadWallPrefabByNumber (UserSaves.instance.WallUpgrade);
            nomalWallGrapics = Instantiate (wallPrefab, NormalSpritePlace);
        }
    }
    public void InstanceDestroyedWall () {

        if (nomalWallGrapics != null) {
            Destroy (nomalWallGrapics);
        }
        destroyedWallGrapics = Instantiate (prefabDestoyedWall, DestroySpritePlace);
        Destroy (nomalWallGrapics);
    }

    private void OnDestoryWall () {
        // The effect is spawned unparented at the normal graphics spot and is removed after 3
        // seconds.
        GameObject newFx = Instantiate(prefabFXDestoroy, NormalSpritePlace.position, Quaternion.identity);
        Destroy(newFx, 3f);
        GetComponent<Collider2D> ().enabled = false;
        isDestoyed = true;
        //показать сломанную стену
        InstanceDestroyedWall ();
    }

    public void RestoreNormalWall () {

        //замена на обычную

        if (nomalWallGrapics == null) {
            InstanceNormalWall ();
        }
        if (destroyedWallGrapics != null) {
            Destroy (destroyedWallGrapics);
        }
        // The collider is forced on here, then UpdateStateWall turns it off again if the level is
        // NoExist.
        GetComponent<Collider2D> ().enabled = true;
        isDestoyed = false;
        damageReceiver.Resurrection ();
        UpdateStateWall ();
    }

    /// <summary>
    /// Sets the receiver's maximum HP and the damage it deals back to attackers.
    /// </summary>
    public void SetParametrsOfWall (float hp, float damage) {
        damageReceiver.SetMaxHP (hp);
        damageReceiver.damageBack = damage;
    }
}
