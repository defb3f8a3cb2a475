/*
 * Deals damage scaled by powerMod and the distance coefficient to each target's DamageReceiver,
 * e.g. 10 × 1.5 × 0.5 = 7.5.
 */
using UnityEngine;

public class ApplyDamage : ImpactBase
{
    public float damage = 10;

    public float Damage
    {
        get
        {
            return damage * powerMod;
        }
    }

    protected override void ApplyImpactToTarget(Collider2D target, float coeffPower)
    {
        // Finds the receiver on the collider and passes it to the receiver overload, which runs
        // the base step before applying damage.
        ApplyImpactToTarget(target.GetComponent<DamageReceiver>(), coeffPower);
    }

    protected override void ApplyImpactToTarget(DamageReceiver target, float coeffPower)
    {
        base.ApplyImpactToTarget(target, coeffPower);
        target.ApplyDamage(Damage * coeffPower);
    }
}
