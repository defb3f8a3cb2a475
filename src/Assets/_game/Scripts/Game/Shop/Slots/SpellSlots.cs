/*
 * Shows the player's chosen spells in a row of slots and keeps the slot states in step with
 * UserSaves. Awake maps spellSprites by type, then classifies each slot from the saved counts and
 * subscribes to its drop and unlock events. A drop writes the change to the saved selection and
 * refills the slot. An unlock raises the saved slot count and moves the Locked marker one slot on.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class SpellSlots : MonoBehaviour
{
    public SpellSlot[] slots;
    public SpellSprite[] spellSprites;
    public Dictionary<ID_Spell, SpellSprite> dictSprites;


    private void Awake()
    {
        // ToDictionary throws if two entries share a type, and FillSlot needs an entry for every
        // spell it shows.
        dictSprites = spellSprites.ToDictionary((a) => a.type);
        for (int i=0;i<slots.Length;i++)
        {
            // Example with 6 slots, CountSpellsSlots 3, CountSelectedSpells 2 and
            // maxCountSpellSlots 5: slots 0–1 are Filled, 2 is Empty, 3 is Locked, and 4–5 are
            // Invisable.
            if(i < UserSaves.instance.CountSelectedSpells 
                && i < UserSaves.instance.CountSpellsSlots)
            {
                ID_Spell type = UserSaves.instance.GetSelectedSpell(i);
                FillSlot(slots[i], type, SpellSlot.SpellSlotState.Filled);
            }
            else if(i < UserSaves.instance.CountSpellsSlots)
            {
                slots[i].State = SpellSlot.SpellSlotState.Empty;
            }
            else if(i == UserSaves.instance.CountSpellsSlots && UserSaves.instance.CountSpellsSlots < UserSave.maxCountSpellSlots)
            {
                slots[i].State = SpellSlot.SpellSlotState.Locked;
            }
            else
            {
                slots[i].State = SpellSlot.SpellSlotState.Invisable;
            }
            // The copy is needed because the lambda would otherwise capture the shared loop
            // variable and see slots.Length after the loop ends.
            int index = i;
            slots[i].onReceivedDropSpell += (type) =>
            {
                OnReceivedDropSpell(slots[index], type);
            };
            slots[i].OnUnlokedSlot += OnUnlokedSlot;
        }
    }

    private void OnUnlokedSlot()
    {
        // For example, count 3 becomes 4: slot 3 turns Empty and slot 4 Locked, since 4 <
        // maxCountSpellSlots 5; once the count reaches the max, no slot is locked.
        UserSaves.instance.CountSpellsSlots++;
        slots[UserSaves.instance.CountSpellsSlots-1].State = SpellSlot.SpellSlotState.Empty;
        if(UserSaves.instance.CountSpellsSlots < UserSave.maxCountSpellSlots)
        {
            slots[UserSaves.instance.CountSpellsSlots].State = SpellSlot.SpellSlotState.Locked;
        }
    }

    private void OnReceivedDropSpell(SpellSlot slot , ID_Spell type)
    {
        // The spell is already shown in another slot, so that slot is emptied and the spell moves.
        // It stays in the saved selection and is not added again; only the target slot's previous
        // spell is removed.
        if(slots.Any(a=>a.type == type && a.State == SpellSlot.SpellSlotState.Filled))
        {
            SpellSlot anotherSlot = slots.First(a => a.type == type && a.State == SpellSlot.SpellSlotState.Filled);
            anotherSlot.State = SpellSlot.SpellSlotState.Empty;
            if(slot.State == SpellSlot.SpellSlotState.Filled)
            {
                UserSaves.instance.RemoveSelectedSpell(slot.type);
            }
            FillSlot(slot, type, SpellSlot.SpellSlotState.Filled);
        }
        else
        {
            if(slot.State == SpellSlot.SpellSlotState.Filled)
            {
                UserSaves.instance.RemoveSelectedSpell(slot.type);
            }
            UserSaves.instance.AddSelectedSpell(type);
            FillSlot(slot, type, SpellSlot.SpellSlotState.Filled);
        }
    }

    /// <summary>
    /// Looks up the sprite by id; an id with no spellSprites entry throws KeyNotFoundException.
    /// </summary>
    private void FillSlot(SpellSlot slot,ID_Spell id,SpellSlot.SpellSlotState newState)
    {
        slot.State = newState;
        slot.type = id;
        slot.imageIcon.sprite = dictSprites[id].sprite;
    }

    [Serializable]
    public class SpellSprite
    {
        public ID_Spell type;
        public Sprite sprite;
    }

}
