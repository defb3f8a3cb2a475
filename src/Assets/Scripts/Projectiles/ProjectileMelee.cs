/*
 * A melee projectile that applies its impact once the base move finishes. It destroys itself when
 * the wall or the home dies.
 */
using UnityEngine;

public class ProjectileMelee : Projectile {

    public ImpactBase impact;

    protected override void OnFinishedMove () {
        base.OnFinishedMove ();
        impact.ApplyImpact ();
    }

    void Start () {
        Wall.instance.damageReceiver.OnDeath += OnDestroyDestinationObject;
        Home.instance.damageReceiver.OnDeath += OnDestroyDestinationObject;

    }

    /// <summary>
    /// Removes the handlers that Start added to the wall and home death events.
    /// </summary>
    private void OnDestroy () {
        Wall.instance.damageReceiver.OnDeath -= OnDestroyDestinationObject;
        Home.instance.damageReceiver.OnDeath -= OnDestroyDestinationObject;
    }

    private void OnDestroyDestinationObject () {
        Destroy (gameObject);
    }

}
