/*
 * Coroutine that shows the object, eases it from its current position to a target over lifeTime
 * seconds using the curve, then hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskMove : MonoBehaviour {

    public AnimationCurve curveMoveBehaviour;

    [SerializeField]
    float lifeTime = 1;

    public Image spriteRender;

    public IEnumerator ProgramMoveToPos(Vector3 pos)
    {
        gameObject.SetActive(true);
        float timePassed = 0f;
        float progress = 0;
        Vector3 firstPos = transform.position;
        // With lifeTime 1 and 0.25 s passed, progress is 0.25 and is put through the curve before
        // lerping.
        while (timePassed < lifeTime){
            progress = timePassed / lifeTime;
            transform.position  = Vector3.Lerp(firstPos, pos, curveMoveBehaviour.Evaluate(progress));

            timePassed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }
}
