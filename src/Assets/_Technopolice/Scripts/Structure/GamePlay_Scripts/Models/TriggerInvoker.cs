using UnityEngine;

/// <summary>
/// Применяет свои воздействия, когда зомби входит в триггер, и исчезает
/// </summary>
public class TriggerInvoker : MonoBehaviour
{
    [HideInInspector]
    public float powerMod = 1;

    bool isInvoked;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isInvoked || other.GetComponent<Zombie>() == null)
            return;

        isInvoked = true;
        ImpactBase[] impacts = GetComponentsInChildren<ImpactBase>();
        for (int i = 0; i < impacts.Length; i++)
        {
            impacts[i].ApplyImpact();
        }
        Destroy(gameObject);
    }
}
