/*
 * Moves a launched projectile straight toward a fixed point each frame. On arrival it hands its
 * power modifier to every ImpactBase on itself or its children, calls OnFinishedMove, and destroys
 * itself.
 */
using UnityEngine;

/// <summary>
/// Снаряд летит до цели, по прилету передает силу своим воздействиям и исчезает
/// </summary>
public class Projectile : MonoBehaviour
{
    public float speed = 10f;

    [HideInInspector]
    public float modPower = 1;

    bool isLaunched;
    Vector2 target;

    public void LaunchToTarget(Vector2 target)
    {
        this.target = target;
        isLaunched = true;
    }

    void Update()
    {
        if (!isLaunched)
            return;

        Vector2 pos = transform.position;
        Vector2 toTarget = target - pos;
        float step = speed * Time.deltaTime;
        // Within one step it snaps to the target instead of overshooting. At speed 10 and 0.02 s a
        // step is 0.2, so a target 0.15 away is reached now.
        if (toTarget.magnitude > step)
        {
            transform.position = pos + toTarget.normalized * step;
            return;
        }

        transform.position = target;
        isLaunched = false;
        ImpactBase[] impacts = GetComponentsInChildren<ImpactBase>();
        for (int i = 0; i < impacts.Length; i++)
        {
            impacts[i].powerMod = modPower;
        }
        OnFinishedMove();
        Destroy(gameObject);
    }

    protected virtual void OnFinishedMove() { }
}
