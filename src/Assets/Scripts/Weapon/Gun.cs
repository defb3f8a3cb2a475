/*
 * Fires instant hitscan shots. A line cast against maskOfTargets damages up to countTargetsThrough
 * colliders and records how far the shot travelled. OneShoot then uses that distance to aim and
 * stretch each ammoRain particle line from the muzzle. A ground-hit effect appears only when the
 * cast reached the target position without hitting anything.
 */
using UnityEngine;

/// <summary>
/// Стандартное оружие, стреляет мгновенно
/// </summary>

public class Gun : GunBase
{	
	[SerializeField] private float damage = 10;
	[Tooltip("Маска целей, если не выбрано будет стрелять по одной ближайшей цели")]
	[SerializeField] private LayerMask maskOfTargets;
	
	public GameObject prefabGroundHitFX;
	public PS_Line[] ammoRain;
	[Tooltip("Сколько целей будет поражено пулей проходя насквозь")]
	public int countTargetsThrough = 1;
	private float distanceToLastHit;
	
	/// <summary>
	/// Урон с учетом модификатора
	/// </summary>
	
	public float Damage => damage * powerMod;
	
	public override bool IsShooting
	{
		get => base.IsShooting;
		set
		{
			base.IsShooting = value;
			for(int i = 0; i < ammoRain.Length; i++)
			{
				// Each ammo-rain line emits only while IsShooting is false, the opposite of the
				// flag just set.
				ammoRain[i].IsEmiting = !value;
				
			}
		}
	}
	
	RaycastHit2D[] m_Results;
	
	
	protected override void Start()
	{
		base.Start();
		// The buffer size caps how many colliders one shot can pierce. With the default of 1, only
		// one hit is damaged.
		m_Results = new RaycastHit2D[countTargetsThrough];
	}
	
	protected override void OneShoot()
	{
		base.OneShoot();

		for (int i = 0; i < ammoRain.Length; i++)
		{
		
			ammoRain[i].transform.localPosition = fxShoot.transform.localPosition;
		
			// Z rotation that turns local up toward the target. For direction (1,0), SignedAngle
			// gives 90, which is negated to -90.
			ammoRain[i].transform.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(GetDirectionToTargetPos(), Vector2.up)* -1);

		
			if(ammoRain[i].m_Particles.main.loop)
			{
				ammoRain[i].countParticles = attackPerSeconds;
			}
		
			ammoRain[i].distance = distanceToLastHit;

			// eulerAngles reads back in the range 0..360, so the -90 above returns as 270. That
			// gives -270 degrees, about -4.71 radians.
			float angle = ammoRain[i].transform.eulerAngles.z * -1;
			float rad = Mathf.Deg2Rad * angle; 
		
			ammoRain[i].ParticleRotationRadian = rad;
		
		}
		
		
	}
	
	protected override void ExecuteOneShoot(DamageReceiver damageRecerved, Vector2 pos, Vector2 directionToTarget)
	{
		base.ExecuteOneShoot(damageRecerved, pos, directionToTarget);
		
		damageRecerved.ApplyDamage(Damage);

		damageRecerved.PlayAnimBloodHit(pos, directionToTarget);
	}
	
	protected override void ExecuteOneShootToGround(Vector2 pos, Vector2 directionToTarget)
	{
		base.ExecuteOneShootToGround(pos, directionToTarget);

		// These are equal when the last line cast hit nothing and set the distance from
		// DistanceToTargetPos. The effect faces back toward the shooter and is destroyed after 0.4
		// seconds.
		if(distanceToLastHit == DistanceToTargetPos)
		{
			GameObject fxHit = Instantiate(prefabGroundHitFX, pos, Quaternion.Euler(0, 0, Vector2.SignedAngle(directionToTarget * -1 , Vector2.up) * - 1));

			Destroy(fxHit, 0.4f);
		}
		
		
	}
	
	protected override bool ExecuteOneShootByLine(Vector2 pos , Vector2 directionToTarget)
	{
		base.ExecuteOneShootByLine(pos, directionToTarget);

		if (maskOfTargets.value != 0)
		{
			int hitCount = Physics2D.RaycastNonAlloc(ShootPos, directionToTarget, m_Results, Vector2.Distance(ShootPos, pos), maskOfTargets);
			if (hitCount > 0)
			{
				for(int i = 0; i < hitCount; i++)
				{
					if (m_Results[i].collider != null)
					{   
						DamageReceiver damageRecerved = m_Results[i].collider.GetComponent<DamageReceiver>();
						ExecuteOneShoot(damageRecerved, m_Results[i].point, directionToTarget);
					}           
				}
				
				distanceToLastHit = Vector2.Distance(m_Results[hitCount -1].point,ShootPos);
			}
			else
			{
				distanceToLastHit = DistanceToTargetPos;
			}
            
			return true;
		}
        
		// With no layers in the mask, nothing is cast and false is returned, which leaves the shot
		// to the caller.
		return false;
	}
}
