/*
 * Ranged zombie: each attack spawns the projectile prefab at the launch point's position and
 * rotation and sends it toward the destination.
 */
using UnityEngine;

public class Zombie_Ranged : Zombie
{	
	public GameObject prefabProjectile;
	public Transform pointLaunchProjectile;
	/// <summary>
	/// By default the aim point is 0.4 units above the destination.
	/// </summary>
	public Vector2 offsetDestination = new Vector2(0, 0.4f);

	protected override void ExecuteAttack(DamageReceiver target, Vector2 destination)
	{
		LaunchProjectile(prefabProjectile, pointLaunchProjectile, destination);
	}

	protected void LaunchProjectile(GameObject prefab, Transform point, Vector2 destination)
	{
		var obj = Instantiate(prefab, point.position, point.rotation);
		var script = obj.GetComponent<Projectile>();

		script.LaunchToTarget(destination + offsetDestination);

	}
	
	
}
