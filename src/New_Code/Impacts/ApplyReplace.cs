/*
 * Pushes each target by translating its transform by velocity × powerMod × frame time × distance
 * coefficient.
 */
using UnityEngine;

/// <summary>
/// Толкает коллайдер
/// </summary>
public class ApplyReplace : ImpactBase
{
    [SerializeField]
    private Vector2 velocity;

    public Vector2 Velocity
    {
        get
        {
            return velocity*powerMod;
        }
    }

    protected override void ApplyImpactToTarget(Collider2D target, float coeffPower)
    {
        target.transform.Translate(Velocity * Time.deltaTime * coeffPower);
    }
}
