/*
 * A window that shows a message and can follow the camera each frame. PlayShoot plays a sound and
 * the Shoot animation once, and callers can yield on it to wait out the animation in unscaled
 * time.
 */
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowGirlTalk : UIWindow
{
    public UnityArmatureComponent animGirl;
    public Text text;
    public AudioSource soundShoot;
    [SerializeField]
    private bool followToCam = true;

    void Update()
    {
        if(followToCam)
            MoveToCam();
    }

    public void SetText(string message)
    {
        text.text = message;
    }

    public IEnumerator PlayShoot()
    {
        //запускаем анимацию
        soundShoot.Play();
        animGirl.animation.Play("Shoot",1);
        yield return new WaitForSecondsRealtime(animGirl.animation.lastAnimationState._duration);
    }
}
