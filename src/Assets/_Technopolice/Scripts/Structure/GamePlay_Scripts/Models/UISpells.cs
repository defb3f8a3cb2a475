/*
 * Indexes the spells array by idSpell in Start; OnChangeCountAmmo looks up the spell for an ID and
 * refreshes its UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UISpells : MonoBehaviour
{
    public UISpellBase[] spells;

    public UISpellBase[] spellsToPoint;

    public Dictionary<ID_Spell, UISpellBase> dictAmmo;

    void OnEnable(){

    }

    void OnDisable(){

    }

    protected virtual void Start()
    {
        // ToDictionary throws if two spells share an idSpell.
        dictAmmo = spells.ToDictionary(a => a.idSpell);
    }

    void OnChangeCountAmmo(ID_Spell typeAmmo, int countAmmo)
    {
        dictAmmo[typeAmmo].UpdateUI();
    }

}
