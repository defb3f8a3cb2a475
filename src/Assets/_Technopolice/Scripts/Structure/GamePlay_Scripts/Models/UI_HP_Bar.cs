/*
 * Health bar for the DamageReceiver found in its parents. Each HP change shows the bar's parent
 * object, sets the fill from progress and restarts a timer that hides it after durationVisableBar
 * seconds. On death the pending hide is cancelled, the object is destroyed and both handlers are
 * unsubscribed.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_HP_Bar : MonoBehaviour
{

    DamageReceiver damageReceiver;

    public Image hp_bar;
    public float durationVisableBar = 3f;

    bool isDeath = false;

    void Start()
    {
        damageReceiver = GetComponentInParent<DamageReceiver>();
        damageReceiver.OnHpChanged += OnGetDamage;
        damageReceiver.OnDeath += OnDeath;

        HideHpBar();
    }

    void OnDeath()
    {
        isDeath = true;
        if (IsInvoking("HideHpBar"))
        {
            CancelInvoke("HideHpBar");
        }
        Destroy(gameObject);

        damageReceiver.OnHpChanged -= OnGetDamage;
        damageReceiver.OnDeath -= OnDeath;
    }

    void OnGetDamage()
    {
        if (isDeath) return;
        hp_bar.transform.parent.gameObject.SetActive(true);
        UpdateHpBar();
        if (IsInvoking("HideHpBar"))
        {
            CancelInvoke("HideHpBar");
        }
        Invoke("HideHpBar", durationVisableBar);
    }

    void UpdateHpBar()
    {
        hp_bar.fillAmount = damageReceiver.progress;
        // An empty bar hides at once instead of waiting for the timer.
        if (hp_bar.fillAmount == 0) HideHpBar();
    }

    void HideHpBar()
    {
        hp_bar.transform.parent.gameObject.SetActive(false);
    }
}
