/*
 * Melee zombie: each attack deals fixed damage to the target, credited to itself, and shakes the
 * camera.
 */
using UnityEngine;

public class Zombie_Melee : Zombie
{
	public float damage = 10;

	protected override void ExecuteAttack(DamageReceiver target,Vector2 destination)
	{
		target.ApplyDamage(damage,damageReceiver);
		CameraController.instance.Shake();
	}
}
