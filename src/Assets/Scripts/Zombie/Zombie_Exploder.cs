/*
 * Melee zombie that charges and blows itself up. When an attack starts, it disables its own
 * component and stops its coroutines. It then moves from its current spot to the destination over
 * deleyExecuteAttack seconds. Once there, it deals its melee damage and destroys itself with
 * infinite damage, leaving no death prefab and giving no money.
 */
using System.Collections;
using UnityEngine;

public class Zombie_Exploder : Zombie_Melee
{
    protected override void OnStartAttack(DamageReceiver target, Vector2 destination)
    {
        base.OnStartAttack(target, destination);

        this.enabled = false;
        StopAllCoroutines();

        StartCoroutine(ProgramMoveToDestination(target, destination));
    }

    IEnumerator ProgramMoveToDestination(DamageReceiver target, Vector2 destination)
    {
        float timePassed = 0;
        // A zero delay starts at full progress, which skips the move and the division by zero
        // below.
        float progress = deleyExecuteAttack == 0 ? 1 : 0;
        Vector2 startPos = this.transform.position;

        while (progress < 1)
        {
            // While speed is zero or less, progress stays frozen. With a 0.5 s delay, 0.25 s of
            // movement puts the zombie halfway.
            if (modSpeed > 0)
            {
                this.transform.position =
                    Vector3.Lerp(startPos, destination, progress);

                timePassed += Time.deltaTime;
                progress = timePassed / deleyExecuteAttack;
                yield return new WaitForEndOfFrame();
            }
            else
            {
                //если двигаться невозможно, то ждем конца эффекта
                yield return new WaitForEndOfFrame();
            }
        }

        // These are cleared before the self-damage so the suicide spawns nothing and pays no
        // reward.
        damageReceiver.prefabAfterDeath = null;
        giveMoney = 0;
        ExecuteAttack(target, destination);
        damageReceiver.ApplyDamage(float.PositiveInfinity);
    }
}
