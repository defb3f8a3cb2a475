/*
 * Laser tower that hits its target with a ray drawn by a LineRenderer. Each shot from the base gun
 * goes one of two ways. Without loop shooting, a coroutine keeps the ray on for timeRay seconds
 * and applies the impact every deleyRayAction seconds. With loop shooting, a single shot only
 * moves the line and applies the impact once. The IsShooting setter shows the line object and
 * switches the particles on or off together.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Башня лазер наносит урон объектам в прямой видимости
/// </summary>
public class LazerTower : GunBase
{
	public LineRenderer line;
	public ImpactBase impact;
	public ParticleSystem[] particles;

	public float rayPerSecond = 4;
	private float deleyRayAction;
	
	public float timeRay = 2;

	
	public override bool IsShooting
	{
		get => base.IsShooting;

		set
		{
			// Reacting only to a real change keeps repeated assignments from restarting the
			// particle systems.
			if (value != IsShooting)
			{
				line.gameObject.SetActive(value);
				base.IsShooting = value;
				SetActivePArticles(value);
			}
			
		}
	}

	protected override void Start()
	{
		base.Start();
		SetActivePArticles(false);
		// This is the interval between impact applications: with rayPerSecond 4 it is 0.25 s.
		deleyRayAction = 1 / rayPerSecond;
		line.transform.position = Vector3.zero;
	}

	void SetActivePArticles(bool active)
	{
		for (int i = 0; i < particles.Length; i++)
		{
			if(active)
			{
				particles[i].Play(true);
			}
			else
			{
				particles[i].Stop(true, ParticleSystemStopBehavior.StopEmitting);
			}
		}
	}
    
    
	protected override void OneShoot()
	{
		base.OneShoot();
		if (useLoopShooting == false)
		{			
			StartCoroutine(ProgrammRayShot());
		}
		else
		{
			MoveLineToTargetPos();
			impact.transform.position = targetPos;
			impact.ApplyImpact();
		}
	}

	IEnumerator ProgrammRayShot()
	{
		SetActivePArticles(true);
		MoveLineToTargetPos();
		IsShooting = true;
		timeLastShoot = Time.time;
		
        
		Vector2 toTargetDirection = (Vector2) this.transform.position - targetPos;
		rotateGun.RotateTo(toTargetDirection);
		impact.transform.position = targetPos;
		float timePassed = 0;

		// With timeRay 2 and an interval of 0.25, the impact is applied at 0, 0.25 … 1.75 s, which
		// is 8 times, before the ray shuts off.
		while (timeRay > timePassed)
		{
			impact.ApplyImpact();
			yield return  new WaitForSeconds(deleyRayAction);
			timePassed += deleyRayAction;
		}
      
		IsShooting = false;
		SetActivePArticles(false);
		
	}

	void MoveLineToTargetPos()
	{
		line.SetPosition(0, ShootPos);
		line.SetPosition(1, targetPos);
	}

	/// <summary>
	/// The power modifier goes to the impact, which does the damage, rather than to the base gun.
	/// </summary>
	public override void SetPowerMod(float powerMod)
	{
		impact.powerMod = powerMod;
	}
}
