/*
 * Tracks a unit's hit points. ApplyDamage lowers them to no less than zero and reflects damageBack
 * onto the attacker. On reaching zero it marks the unit dead once, spawns the after-death prefab
 * and raises OnDeath. Resurrection refills the hit points and clears the dead flag.
 */
using System;
using UnityEngine;

public class DamageReceiver : MonoBehaviour
{
    public float maxHp = 100;
    [Tooltip("Урон наносимый атакующему")]
    public float damageBack;
    public GameObject prefabAfterDeath;
    public GameObject prefabBloodHit;

    public event Action OnHpChanged;
    public event Action OnDeath;
    public event Action OnResurrection;

    public float hp { get; private set; }
    public DamageReceiver lastSourceDamage { get; private set; }
    public float progress => hp / maxHp;

    bool isDeath;

    void Awake()
    {
        hp = maxHp;
    }

    public void SetMaxHP(float value)
    {
        maxHp = value;
        hp = value;
        if (OnHpChanged != null)
            OnHpChanged();
    }

    public void ApplyDamage(float damage)
    {
        ApplyDamage(damage, null);
    }

    public void ApplyDamage(float damage, DamageReceiver source)
    {
        // A dead receiver ignores further damage, so OnDeath fires only once per life.
        if (isDeath)
            return;

        lastSourceDamage = source;
        hp -= damage;
        if (hp < 0)
            hp = 0;
        if (OnHpChanged != null)
            OnHpChanged();

        if (source != null && damageBack > 0)
            source.ApplyDamage(damageBack);

        if (hp == 0)
        {
            isDeath = true;
            if (prefabAfterDeath != null)
                Instantiate(prefabAfterDeath, transform.position, transform.rotation);
            if (OnDeath != null)
                OnDeath();
        }
    }

    public void Resurrection()
    {
        isDeath = false;
        hp = maxHp;
        if (OnHpChanged != null)
            OnHpChanged();
        if (OnResurrection != null)
            OnResurrection();
    }

    public void PlayAnimBloodHit(Vector2 pos, Vector2 direction)
    {
        if (prefabBloodHit != null)
        {
            // The rotation turns the prefab's up axis onto direction; for direction right the
            // angle is -90 degrees.
            GameObject fxHit = Instantiate(prefabBloodHit, pos, Quaternion.Euler(0, 0, Vector2.SignedAngle(direction, Vector2.up) * -1));
            Destroy(fxHit, 0.4f);
        }
    }
}
