/*
 * After firing its first projectile like a regular ranged zombie, a coroutine waits
 * deleyToSecondAttack seconds. It then fires a second projectile from its own launch point at the
 * same destination, with the same offset.
 */
using System.Collections;
using UnityEngine;

public class Zombie_Ranged_x2 : Zombie_Ranged
{
    public GameObject projectile_2;
    public Transform pointLaunchProjectile_2;
    public float deleyToSecondAttack = 1;

    protected override void ExecuteAttack(DamageReceiver target, Vector2 destination)
    {
        base.ExecuteAttack(target, destination);
        StartCoroutine(SecondAttack(destination));
    }

    IEnumerator SecondAttack(Vector2 destination)
    {
        yield return new WaitForSeconds(deleyToSecondAttack);
        LaunchProjectile(projectile_2, pointLaunchProjectile_2, destination);
    }
	
}
