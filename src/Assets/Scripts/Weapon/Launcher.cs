using UnityEngine;

/// <summary>
/// Снаряд летящий до цели, наносит урон по области 
/// </summary>

public class Launcher : GunBase
{
    public GameObject prefabProjectile;

    protected override void OneShoot()
    {
        base.OneShoot();
        // Rotated so the projectile's up axis faces the target.
        var projectile =  Instantiate(prefabProjectile, ShootPos, Quaternion.Euler(0,0, Vector2.SignedAngle(GetDirectionToTargetPos(),Vector2.up)* -1));
        var script = projectile.GetComponent<Projectile>();
        script.LaunchToTarget(targetPos);
        // The projectile carries the gun's power modifier.
        script.modPower = powerMod;
    }
}
