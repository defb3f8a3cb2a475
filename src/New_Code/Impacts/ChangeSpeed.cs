/*
 * Changes zombie speed for duration seconds; the distance coefficient blends from no change toward
 * Mod.
 */
using UnityEngine;

public class ChangeSpeed : ImpactBase
{
    [Tooltip("Длительность замедления")]
    public float duration;
    
    [Tooltip("Модификатор скорости: 0 - полная остановка, 1 - скорость без изменений, 2 - ускорение в два раза")]
    [SerializeField]
    private float mod = 1;

    /// <summary>
    /// Power strengthens both directions: mod 2, power 1.5 gives 3; mod 0.5, power 2 gives 0.25.
    /// </summary>
    public float Mod
    {
        get
        {
            if (mod >= 1f)
            {
               return mod*powerMod;
            }
            else
            {
                return mod / powerMod;
            }
        }
    }

    protected override void ApplyImpactToTarget(Collider2D target, float coeffPower)// zombie
    {
        // Coefficient 0 gives 1, which leaves the speed unchanged.
        float actualMod = Mathf.Lerp(1, Mod, coeffPower);
        target.GetComponent<Zombie>().ApplyChangeSpeedMod(actualMod, duration);
    }
}
