/*
 * Spell button that calls TryUseSpell on each click of the Button on its own object.
 */
using UnityEngine;

public class UISpellToWorld : UISpellBase
{
    protected override void Awake()
    {
        base.Awake();
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { TryUseSpell(); });

    }
}
