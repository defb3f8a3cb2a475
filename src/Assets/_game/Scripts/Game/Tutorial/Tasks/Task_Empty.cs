/*
 * Tutorial pause that ends itself after duration seconds, or on a left click once minDuration
 * seconds have passed. With the defaults (duration 1, minDuration 2) the timer always finishes
 * first, so the click only matters when duration exceeds minDuration.
 */
using UnityEngine;
using System.Collections;

public class Task_Empty : TutorialTaskBase {
    private float timeStartTask;
    public float minDuration = 2f;
    public float duration = 1f;
    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgrammWaitEndExit());
        timeStartTask = Time.time;
    }

    private IEnumerator ProgrammWaitEndExit()
    {
        yield return new WaitForSeconds(duration);
        CallBackAndDestroy();
    }

    protected override void Update()
    {
        base.Update();
        if(Time.time < timeStartTask + minDuration)
        {
            return;
        }
        if(Input.GetMouseButtonDown(0))
        {
            // Stops the timer so CallBackAndDestroy is not called a second time.
            StopAllCoroutines();
            CallBackAndDestroy();
        }
    }
}
