/// <summary>
/// Values are assigned by hand in blocks: coins from 0, discounted coins from 20, offers from 40,
/// spins from 100, resurrections from 200. New entries take a free value in their block.
/// </summary>
public enum IAP_Product_ID
{
    //покупка монет
    money_pack_0 = 0,
    money_pack_1 = 1,
    money_pack_2 = 2,
    money_pack_3 = 3,
    money_pack_4 = 4,
    money_pack_5 = 5,
    //покупка монет по акционному предложению 70% от обычной стоимости
    money_pack_0_discounted = 20,
    money_pack_1_discounted = 21,
    money_pack_2_discounted = 22,
    money_pack_3_discounted = 23,
    money_pack_5_discounted = 24,
    //тригер новой акции "больше денег"
    money_discount_offer_0 = 40,
    money_discount_offer_1 = 41,
    money_discount_offer_2 = 42,
    //покупка спинов
    spins_pack_0 = 100,
    spins_pack_1 = 101,
    spins_pack_2 = 102,
    //покупка воскрешений
    rusurrection_pack_0 = 200,
    rusurrection_pack_1 = 201,
    rusurrection_pack_2 = 202
}
