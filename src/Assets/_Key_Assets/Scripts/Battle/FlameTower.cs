/*
 * Keeps a flame line and an impact aimed at the gun's current target on every shot. The line is
 * stretched from the muzzle to the target, and the impact is moved onto the target and applied.
 * Shooting state and the power modifier are passed on to the line and the impact.
 */
using UnityEngine;

public class FlameTower : GunBase
{
    #region Fields

    public PS_Line flameLine;

    public ImpactBase impact;

    #endregion

    #region Properties

    public override bool IsShooting
    {
        get => base.IsShooting;
        set
        {
            base.IsShooting = value;
            // The flame line emits only while the base shooting flag is on, so it follows
            // loop-shooting start and stop and also the stop when a reload begins.
            flameLine.IsEmiting = value;
        }
    }

    #endregion

    #region Methods

    protected override void OneShoot()
    {
        base.OneShoot();

        flameLine.distance = DistanceToTargetPos;
        flameLine.transform.localPosition = fxShoot.transform.localPosition;
        // SignedAngle(dir, up) measures from the aim direction to up, so negating it turns the
        // line's up axis onto the target; aiming right (1,0) gives 90, negated to -90.
        flameLine.transform.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(GetDirectionToTargetPos(), Vector2.up) * -1);

        // eulerAngles.z comes back in 0..360, so -90 is read as 270 and becomes -270, about -4.71
        // radians, which turns the particles back against the line's rotation.
        float reversAngle = flameLine.transform.eulerAngles.z * -1;
        flameLine.ParticleRotationRadian = Mathf.Deg2Rad * reversAngle;

        impact.transform.position = targetPos;
        impact.ApplyImpact();
    }

    public override void SetPowerMod(float powerMod)
    {
        base.SetPowerMod(powerMod);
        impact.powerMod = powerMod;
    }

    #endregion

}
