/*
 * Base weapon that aims and fires once per frame whenever it is ready. Update reads the mouse to
 * switch between manual aiming and automatic targeting of zombies in range, then calls OneShoot,
 * which picks or keeps a target and passes the shot to virtual Execute hooks that subclasses
 * override. Ammo, reload and the delay between shots are counted here. Pausing comes from game,
 * home and UI events through SetShootingPaused, which only takes effect while a game is running.
 * The static manual flag is shared by every gun.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class GunBase : MonoBehaviour
{

    #region Fields

    /// <summary>
    /// Static events, raised when any gun enters or leaves manual aiming.
    /// </summary>
    public static event Action OnWeaponBeginManualShooting;
    public static event Action OnWeaponEndingManualShooting;

    /// <summary>
    /// Shared by all guns. It is set true when any gun goes manual and reset only in OnGameStarted,
    /// and while it is true no gun fires automatically.
    /// </summary>
    public static bool isWeaponControlledManually;

    [SerializeField] [Tooltip("Количество патронов в одной обоиме, Если равно нулю то бесконечные патроны")] private int capacity;
    [SerializeField] [Tooltip("Время перезарядки")] private float timeReload = 1f;

    /// <summary>
    /// Start turns this into the shot delay 1/attackPerSeconds, so 4 gives 0.25 s. A value of 0
    /// gives an infinite delay, and the gun never becomes ready.
    /// </summary>
    public float attackPerSeconds = 1f;
    /// <summary>
    /// When true, range is measured from the home line at the target's height rather than from the
    /// muzzle.
    /// </summary>
    public bool useVirtualDistance;

    [SerializeField] private float distanceAttack;


    public AudioSource audioShoot;
    public AudioSource audioReload;
    public Animator fxShoot;
    public SpriteRenderer m_spriteRender;

    [SerializeField] protected RotateGunSprite rotateGun;

    protected float timeLastShoot;
    protected float deleyShoot;


    [HideInInspector]
    public float powerMod = 1;
    public bool useLoopShooting;
    /// <summary>
    /// Starts paused, so the gun stays idle until OnGameStarted unpauses it.
    /// </summary>
    private bool m_ShootingPaused = true;

    private bool isShooting;
    private bool playerControlledTargetPos; // до первого выстрела 
    private bool isReload;
    private int currentCapacity;
    private Zombie nearestZombie;

    /// <summary>
    /// Gate for SetShootingPaused: pause changes are ignored outside a running game.
    /// </summary>
    private bool m_IsInGame;

    public bool showGizmo;
    public Color colorGizmo;



    #endregion

    #region Properties
    public float DistanceAttack
    {
        // Manual aiming triples the range, so a distanceAttack of 5 becomes 15.
        get => PlayerControlledTargetPos ? distanceAttack * 3f : distanceAttack;
        set => distanceAttack = value;
    }
    protected Vector2 ShootPos => fxShoot.transform.position;

    /// <summary>
    /// Point on the home line at the target's height, used for the virtual range and for gizmos.
    /// </summary>
    protected Vector2 virtualShootPos
    {
        get
        {
            float x = GamePlayManager.Get_X_Pos_on_Line_OF_Home(targetPos.y);
            return new Vector2(x, targetPos.y);
        }
    }

    public virtual bool IsShooting
    {
        get => isShooting;
        set
        {
            // Acts only on a change. Only loop-shooting guns start or stop audio and the animator
            // here; single-shot guns play once per shot in PlayAnimShoot.
            if (isShooting != value)
            {
                if (useLoopShooting)
                {
                    if (value) { audioShoot.Play(); }
                    else { audioShoot.Stop(); }
                    fxShoot.SetBool("IsShooting", value);
                }


                isShooting = value;
            }
        }
    }

    protected Vector2 mouseWorldPos => CameraController.instance.ScreenToWorldPoint(Input.mousePosition);
    
    /// <summary>
    /// Pulls the mouse point back inside the attack range, measured from the home-line point at the
    /// same height or from the muzzle. Muzzle (0,0), range 5 and mouse (10,0) give (4.9,0). The 0.1
    /// margin keeps the point strictly inside the range.
    /// </summary>
    protected Vector2 clampedMouseWorldPos
    {
        get
        {
            var pos = mouseWorldPos;
            if (useVirtualDistance)
            {
                var virtualPos = new Vector2(GamePlayManager.Get_X_Pos_on_Line_OF_Home(pos.y), pos.y);
                var direction = pos - virtualPos;
                if (direction.magnitude > DistanceAttack)
                {
                    return virtualPos + direction.normalized * (DistanceAttack - 0.1f);
                }
                else
                {
                    return pos;
                }
            }
            else
            {
                var distance = Vector2.Distance(pos, ShootPos);
                if (distance > DistanceAttack)
                {
                    var direction = pos - ShootPos;
                    return ShootPos + direction.normalized * (DistanceAttack - 0.1f);
                }
                else
                {
                    return pos;
                }
            }
        }
    }

    public Vector2 targetPos
    {
        get
        {
            // Priority: the clamped mouse point in manual mode, then the current zombie, else
            // Vector2.zero.
            if (PlayerControlledTargetPos)
            {
                return clampedMouseWorldPos;
            }
            else if (nearestZombie != null)
            {
                return nearestZombie.centerOfMassRandomazed;
            }
            else // не считать за цель пустоту
            {
                return Vector2.zero;
            }
        }
    }

    public bool PlayerControlledTargetPos
    {
        // A spell drag overrides manual aiming without clearing the stored flag.
        get => playerControlledTargetPos && !UISpellToPoint.isDrag;
        set
        {
            // On a change, the begin or end event is raised and shooting stops, so the looping
            // effects restart cleanly.
            if (playerControlledTargetPos != value)
            {
                playerControlledTargetPos = value;
                if (value)
                {
                    isWeaponControlledManually = true;
                    OnWeaponBeginManualShooting?.Invoke();
                }
                else
                {
                    OnWeaponEndingManualShooting?.Invoke();
                }
                IsShooting = false;
            }

            // Runs on every true assignment, even when nothing changes, so holding the button in
            // Update retargets near the mouse every frame.
            if (value == true)
            {
                TryFindZombieAroundMouse();
            }
        }
    }

    protected virtual bool isReadyForShoting => !m_ShootingPaused && isWaitDeleyBetweenOneShot && !isReload;

    /// <summary>
    /// Strict comparison: with a 0.25 s delay, a gun that fired at 10.0 is ready only after 10.25.
    /// </summary>
    protected bool isWaitDeleyBetweenOneShot => Time.time > timeLastShoot + deleyShoot;

    protected float DistanceToTargetPos => Vector2.Distance(targetPos, ShootPos);

    /// <summary>
    /// Shortcuts to scene singletons, read on each access.
    /// </summary>
    private static Home home => Home.instance;
    private static Spawner spawner => Spawner.instance;
    private static GamePlayManager gamePlayManager => GamePlayManager.instance;
    private static List<Zombie> zombiesList => SceneObjectsRegistry.instance.zombies;


    #endregion

    #region Methods

    /// <summary>
    /// Relies on these singletons being assigned before the gun is enabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        home.damageReceiver.OnDeath += OnDestoryHome;
        home.damageReceiver.OnResurrection += OnResurrectionHome;
        GamePlayManager.instance.OnEnterToGame += OnGameStarted;
        gamePlayManager.OnGameEnded += OnGameEnded;
        UIGamePlay.OnGamePaused += OnGamePaused;
        UIGamePlay.OnGameUnPaused += OnGameUnPaused;
    }

    protected virtual void OnDisable()
    {
        home.damageReceiver.OnDeath -= OnDestoryHome;
        home.damageReceiver.OnResurrection -= OnResurrectionHome;
        GamePlayManager.instance.OnEnterToGame -= OnGameStarted;
        GamePlayManager.instance.OnGameEnded -= OnGameEnded;
        UIGamePlay.OnGamePaused -= OnGamePaused;
        UIGamePlay.OnGameUnPaused -= OnGameUnPaused;
    }


    protected virtual void Start()
    {
        // Replaces any serialized value with the first RotateGunSprite found in the children.
        rotateGun = GetComponentInChildren<RotateGunSprite>();
        audioShoot.loop = useLoopShooting;
        deleyShoot = 1f / attackPerSeconds;
        currentCapacity = capacity;
    }


    protected virtual void Update()
    {
        // While paused, manual aim and shooting are forced off on every frame.
        if (m_ShootingPaused)
        {
            PlayerControlledTargetPos = false;
            IsShooting = false;
            return;
        }

        // A press starts manual aiming only inside the game area. While the button is held, manual
        // aiming lasts only while the clamped point stays in that area. The release check comes
        // last, so the release frame always ends manual aiming.
        if (Input.GetMouseButtonDown(0) && spawner.ContainsPosInGameArea(mouseWorldPos) && !UISpellToPoint.isDrag)
        {
            PlayerControlledTargetPos = true;
        }
        if (Input.GetMouseButton(0) && !UISpellToPoint.isDrag)
        {
            PlayerControlledTargetPos = spawner.ContainsPosInGameArea(clampedMouseWorldPos);
        }
        if (Input.GetMouseButtonUp(0))
        {
            PlayerControlledTargetPos = false;
        }

        if (isReadyForShoting)
        {
            // A manual gun fires whenever it is ready. A gun that is not manual while another gun
            // has set the shared flag does not fire at all.
            if (PlayerControlledTargetPos && isWeaponControlledManually)
            {
                OneShoot();
            }
            else if (!isWeaponControlledManually)
            {
                // Automatic mode fires only when some zombie is in range; otherwise it stops the
                // loop effects.
                if (ExistTargetInRange())
                {
                    OneShoot();
                }
                else
                {
                    IsShooting = false;
                }
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (!showGizmo) { return; }


        Gizmos.color = colorGizmo;

        if (useVirtualDistance)
        {
            GamePlayManager.DrawGamePlayAreaGizmos(DistanceAttack);
            if (Application.isPlaying) /// Для костыля: вызов из кода при неактивном обьекте
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(virtualShootPos, 0.1f);
                Gizmos.DrawSphere(targetPos, 0.1f);
                Gizmos.DrawLine(virtualShootPos, targetPos);
            }
        }
        else
        {
            // Without virtual distance, the range is drawn as a sphere around the muzzle.
            Gizmos.DrawSphere(ShootPos, DistanceAttack);
        }
        Gizmos.DrawSphere(clampedMouseWorldPos, 0.1f);
    }

    #endregion

    #region Methods_Devs

    /// <summary>
    /// Only stores the modifier; subclasses pass it on to their own effects.
    /// </summary>
    public virtual void SetPowerMod(float mod) { powerMod = mod; }

    #endregion

    #region Methods_Weapon



    protected virtual void OneShoot()
    {
        IsShooting = true;
        timeLastShoot = Time.time;

        // Passes the vector from the target to the gun, not from the gun to the target.
        rotateGun.RotateTo(transform.position - (Vector3)this.targetPos);

        // A target is picked only when none is held. In automatic mode, once any zombie is in
        // range, the one nearest the muzzle is taken and its death event is watched. This reads
        // the raw field, so a spell drag does not switch to the mouse branch.
        if (nearestZombie == null)
        {
            if (!playerControlledTargetPos)
            {
                if (ExistTargetInRange())
                {
                    nearestZombie = GetNearestZombie(zombiesList, ShootPos);
                    TryClearPreviousListeners();
                    nearestZombie.damageReceiver.OnDeath += OnDeathNearestZombie;
                }
            }
            else
            {
                TryFindZombieAroundMouse();
            }
        }

        // Copied once, so both hooks below get the same point.
        var targetPos = this.targetPos;
        Vector2 directionToTarget = targetPos - ShootPos;
        if (nearestZombie != null)
        {
            Vector2 zombieCenterOfMass = nearestZombie.centerOfMassRandomazed;

            // The line hook is tried first, aimed at the zombie's center; only if it reports false
            // is the direct hit applied, with the direction to targetPos.
            if (!ExecuteOneShootByLine(zombieCenterOfMass, zombieCenterOfMass - ShootPos))
            {
                ExecuteOneShoot(nearestZombie.damageReceiver, zombieCenterOfMass, directionToTarget);

            }
        }
        else
        {
            // With no zombie, the line and ground hooks both run whatever the line hook returns.
            ExecuteOneShootByLine(targetPos, directionToTarget);
            ExecuteOneShootToGround(targetPos, directionToTarget);
        }

        PlayAnimShoot();

        // Capacity 0 means unlimited ammo. With capacity 3, the third shot reaches 0, and isReload
        // blocks firing until ReloadComplete runs after timeReload.
        if (capacity > 0)
        {
            currentCapacity--;
            if (currentCapacity == 0)
            {
                // Invoke finds the method by name, so renaming ReloadComplete breaks reloading.
                Invoke("ReloadComplete", timeReload);
                isReload = true;
                IsShooting = false;
                if (audioReload != null)
                {
                    audioReload.Play();
                }
            }
        }
    }


    /// <summary>
    /// Default hooks do nothing; ExecuteOneShootByLine reports false, so the direct-hit hook is
    /// used.
    /// </summary>
    protected virtual void ExecuteOneShoot(DamageReceiver damageRecerved, Vector2 pos, Vector2 directionToTarget) { }

    protected virtual void ExecuteOneShootToGround(Vector2 pos, Vector2 directionToTarget) { }

    /// <summary>
    /// Returns whether executed?
    /// </summary>
    protected virtual bool ExecuteOneShootByLine(Vector2 pos, Vector2 directionToTarget) { return false; }

    private void TryClearPreviousListeners()
    {
        if (nearestZombie != null)
        {
            nearestZombie.damageReceiver.OnDeath -= OnDeathNearestZombie;
        }
    }

    private void ReloadComplete() // перезарядка оружия
    {
        isReload = false;
        // Also called from OnGameStarted to refill the clip at the start of a battle.
        currentCapacity = capacity;
    }

    private void PlayAnimShoot()
    {
        // Loop guns already play sound and effects through IsShooting.
        if (!audioShoot.loop)
        {
            audioShoot.Play();
            fxShoot.SetTrigger("Shoot");
        }
    }

    protected Vector2 GetDirectionToTargetPos()
    {
        return (targetPos - ShootPos);
    }

    private void TryFindZombieAroundMouse()
    {
        // Looks for a zombie within 1.2 units of the target point. If one is found, the zombie
        // nearest that point becomes the target and its death is watched; otherwise the target is
        // cleared.
        if (ExistTargetAroundTargetPos(1.2f))
        {
            TryClearPreviousListeners();
            nearestZombie = GetNearestZombie(zombiesList, targetPos);
            nearestZombie.damageReceiver.OnDeath += OnDeathNearestZombie;
        }
        else
        {
            TryClearPreviousListeners();
            nearestZombie = null;
        }
    }

    private bool ExistTargetAroundTargetPos(float _distance)
    {
        var zombies = zombiesList;
        for (int i = 0; i < zombies.Count; i++)
        {
            // Uses the plain centerOfMass, not the randomized point used for aiming.
            if (Vector2.Distance(targetPos, zombies[i].centerOfMass) < _distance)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null for an empty list. On a tie the first zombie is kept, because the comparison is
    /// strict.
    /// </summary>
    static Zombie GetNearestZombie(List<Zombie> zombies, Vector2 pos)
    {
        float minDist = float.PositiveInfinity;
        Zombie theNearestZombie = null;
        for (int i = 0; i < zombies.Count; i++)
        {
            Zombie zombie = zombies[i];
            float dist = DistanceToZombie(zombie.centerOfMass, pos);
            if (dist < minDist)
            {
                theNearestZombie = zombie;
                minDist = dist;
            }
        }
        return theNearestZombie;
    }

    private bool ExistTargetInRange()
    {
        var zombies = zombiesList;
        float distance = DistanceAttack;
        for (int i = 0; i < zombies.Count; i++)
        {
            if (IsZombieInRange(zombies[i].centerOfMass, distance))
            {
                return true;
            }
        }
        return false;
    }

    private bool IsZombieInRange(Vector2 centerOfMass, float _range)
    {
        float distToZombie = 0f;
        if (useVirtualDistance)
        {
            distToZombie = VirtualDistanceToZombie(centerOfMass);
        }
        else
        {
            distToZombie = DistanceToZombie(centerOfMass, ShootPos);
        }

        // Inclusive: a zombie exactly at the range counts.
        return distToZombie <= _range;
    }

    /// <summary>
    /// Both points share the same y, so this equals the horizontal gap between the zombie and the
    /// home line.
    /// </summary>
    private float VirtualDistanceToZombie(Vector2 centerOfMass)
    {
        float zombieY = centerOfMass.y;
        float zombieVirtualX = GamePlayManager.Get_X_Pos_on_Line_OF_Home(zombieY);
        return Vector2.Distance(centerOfMass, new Vector2(zombieVirtualX, zombieY));
    }

    private static float DistanceToZombie(Vector2 centerOfMass, Vector2 secondPos)
    {
        return Vector2.Distance(centerOfMass, secondPos);
    }

    public void SetShootingPaused(bool _paused)
    {
        // Ignored outside a game, so OnGameEnded must pause before it clears m_IsInGame.
        if (m_IsInGame) { m_ShootingPaused = _paused; }
    }

    #endregion

    #region Methods_On_Events

    private void OnDeathNearestZombie()
    {
        // Clearing the target makes the next OneShoot pick a new one.
        nearestZombie = null;
    }

    private void OnGameStarted()
    {
        // m_IsInGame must be set before SetShootingPaused(false), or the unpause would be ignored.
        m_IsInGame = true;
        ReloadComplete();
        isWeaponControlledManually = false;
        SetShootingPaused(false);
        PlayerControlledTargetPos = false;
    }

    private void OnGameEnded()
    {
        SetShootingPaused(true);
        m_IsInGame = false;
    }

    private void OnDestoryHome()
    {
        SetShootingPaused(true);
    }

    private void OnResurrectionHome()
    {
        SetShootingPaused(false);
    }

    private void OnGamePaused()
    {
        SetShootingPaused(true);
    }

    private void OnGameUnPaused()
    {
        SetShootingPaused(false);
    }

    #endregion

}
