/*
 * Gathers colliders on the target layers within radiusOfAction, optionally shakes the camera and
 * plays a sound, then passes each target to the subclass override with a strength coefficient.
 * Afterwards it raises OnApplyImpact with the whole target array. Subclasses override one
 * ApplyImpactToTarget overload; both base versions do nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// Использовать в устройствах, которые нацеливаются на обьекты и применяют свое действие при попадании
/// </summary>
public abstract class ImpactBase : MonoBehaviour
{
    [SerializeField, Header("Search targets")] private LayerMask maskTargets;
    [SerializeField] protected float radiusOfAction;
    [SerializeField] [Tooltip("Если выбрано, то дистанция от эпицентра воздействия до цели влияет на силу применяемого действия")]
    private bool powerFromRadius;
    [SerializeField]
    private bool useCamShake;
    public bool showGizmos;
    [SerializeField]
    AudioSource sound;
    public Color gizmoColor = new Color32(000, 255, 065, 125);

    /// <summary>
    /// Scales the subclass effect values; 1 leaves them unchanged.
    /// </summary>
    [HideInInspector]
    public float powerMod = 1;
    public event Action<Collider2D[]> OnApplyImpact;

    protected Collider2D[] FindTargets()
    {
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, radiusOfAction, maskTargets);
        return targets;
    }

    public virtual void ApplyImpact()
    {
        ApplyImpactToTargets(FindTargets());
    }

    protected virtual void ApplyImpactToTargets(Collider2D[] targets)
    {
        if (useCamShake)
            CameraController.instance.Shake();
        if (sound != null)
            sound.Play();
        for (int i = 0; i < targets.Length; i++)
        {
            // Falls off linearly from the centre: with radius 4, a target 1 away gets 0.75, and
            // anything at or beyond the radius gets 0.
            float powerCoeff = powerFromRadius
                ? Mathf.Clamp01(1.0f - Vector2.Distance(transform.position, targets[i].bounds.center) / radiusOfAction)
                : 1;
            ApplyImpactToTarget(targets[i], powerCoeff);
        }

        if (OnApplyImpact != null)
            OnApplyImpact(targets);
    }
    protected virtual void ApplyImpactToTarget(Collider2D target,float coeffPower) { }
    protected virtual void ApplyImpactToTarget(DamageReceiver target, float coeffPower) { }

    private void OnDrawGizmosSelected()
    {
        if (showGizmos)
        {
            Gizmos.color = gizmoColor;
            Gizmos.DrawSphere(transform.position,radiusOfAction);
        }
    }
}
