/*
 * Base behaviour for an enemy that walks to a target and attacks it. While walking, Update picks
 * the wall if one stands, or else a point on the home's line at the zombie's height. It moves
 * until within attack distance, then starts a coroutine that attacks until the target's hit points
 * reach zero and returns to walking. Subclasses supply the hit through ExecuteAttack. Death stops
 * the attack, awards coins and returns the zombie to its pool.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Идет к забору (если он стоит) или к дому и атакует его, пока цель жива
/// </summary>
public abstract class Zombie : MonoBehaviour
{
    public float speed = 1f;
    [Tooltip("С какого расстояния атакует цель")]
    public float distanceAttack;
    [Tooltip("Задержка от начала атаки до удара")]
    public float deleyExecuteAttack = 0.5f;
    public float deleyBetweenAttacks = 1f;
    [Tooltip("Монеты за убийство")]
    public int giveMoney = 10;

    public ID_Zombie zombieType { get; private set; }
    public DamageReceiver damageReceiver { get; private set; }

    public Vector2 centerOfMass => m_Collider.bounds.center;

    public Vector2 centerOfMassRandomazed
    {
        get
        {
            Bounds bounds = m_Collider.bounds;
            Vector2 randomPoint = new Vector2(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y));
            // The random point is pulled halfway to the centre, so it lies in the middle half of
            // the bounds; with x bounds 0..2, a pick of 2 becomes 1.5.
            return centerOfMass + (randomPoint - centerOfMass) * 0.5f;
        }
    }

    public ZombieState State
    {
        get => m_State;
        set
        {
            m_State = value;
            if (m_Armature != null)
                m_Armature.animation.Play(value.ToString());
        }
    }

    /// <summary>
    /// The modifier holds only until its end time, and a new call replaces it rather than stacking.
    /// </summary>
    protected float modSpeed => Time.time < m_TimeEndChangeSpeed ? m_ChangeSpeedMod : 1f;

    ZombieState m_State;
    Collider2D m_Collider;
    DragonBones.UnityArmatureComponent m_Armature;
    ZombiesObjectPool m_Pool;
    float m_ChangeSpeedMod;
    float m_TimeEndChangeSpeed;

    void Awake()
    {
        damageReceiver = GetComponent<DamageReceiver>();
        m_Collider = GetComponent<Collider2D>();
        m_Armature = GetComponentInChildren<DragonBones.UnityArmatureComponent>();
        damageReceiver.OnDeath += OnDeath;
    }

    void OnEnable()
    {
        State = ZombieState.Walk;
        SceneObjectsRegistry.instance.Add(this);
    }

    void OnDisable()
    {
        SceneObjectsRegistry.instance.Remove(this);
    }

    public void Setup(ID_Zombie type, ZombiesObjectPool pool)
    {
        zombieType = type;
        m_Pool = pool;
        damageReceiver.Resurrection();
    }

    public void ApplyChangeSpeedMod(float mod, float duration)
    {
        m_ChangeSpeedMod = mod;
        m_TimeEndChangeSpeed = Time.time + duration;
    }

    void Update()
    {
        if (State != ZombieState.Walk)
            return;

        // пока забор стоит - идем к нему, иначе к дому
        Wall wall = Wall.instance;
        Vector2 pos = transform.position;
        DamageReceiver target = wall.isExistWall ? wall.damageReceiver : Home.instance.damageReceiver;
        Vector2 destination = wall.isExistWall
            ? (Vector2)wall.takeDamagePoint.position
            : new Vector2(GamePlayManager.Get_X_Pos_on_Line_OF_Home(pos.y), pos.y);

        Vector2 toDestination = destination - pos;
        float remainingDistance = toDestination.magnitude - distanceAttack;
        // The step is capped at the remaining distance, so the zombie stops exactly at attack
        // range.
        if (remainingDistance > 0.01f)
        {
            float step = Mathf.Min(speed * modSpeed * Time.deltaTime, remainingDistance);
            transform.position = pos + toDestination.normalized * step;
        }
        else if (target.hp > 0)
        {
            // ProgramAttack sets State to Attack before its first yield, so from the next frame
            // Update returns early and no second attack starts.
            StartCoroutine(ProgramAttack(target, destination));
        }
    }

    IEnumerator ProgramAttack(DamageReceiver target, Vector2 destination)
    {
        State = ZombieState.Attack;
        while (target.hp > 0)
        {
            OnStartAttack(target, destination);
            yield return new WaitForSeconds(deleyExecuteAttack);
            if (target.hp > 0)
                ExecuteAttack(target, destination);
            yield return new WaitForSeconds(deleyBetweenAttacks);
        }
        // Back in Walk, Update picks its target afresh, so a zombie that broke the wall heads for
        // the home next.
        State = ZombieState.Walk;
    }

    protected virtual void OnStartAttack(DamageReceiver target, Vector2 destination) { }

    protected abstract void ExecuteAttack(DamageReceiver target, Vector2 destination);

    void OnDeath()
    {
        State = ZombieState.Death;
        StopAllCoroutines();
        UserSaves.instance.Money += giveMoney;

        if (m_Pool != null)
            m_Pool.Release(this);
        else
            Destroy(gameObject);
    }
}
