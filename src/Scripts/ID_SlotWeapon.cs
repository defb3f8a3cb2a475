/// <summary>
/// Eleven weapon slot identifiers, Slot_0 to Slot_10, valued 0 through 10.
/// </summary>
public enum ID_SlotWeapon
{
    Slot_0,
    Slot_1,
    Slot_2,
    Slot_3,
    Slot_4,
    Slot_5,
    Slot_6,
    Slot_7,
    Slot_8,
    Slot_9,
    Slot_10
}
