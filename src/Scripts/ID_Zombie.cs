/// <summary>
/// Типы зомбей
/// </summary>
public enum ID_Zombie
{
    //обычные
    Bodybuilder_1,
    /// <summary>
    /// Regular zombies take sequential values from 0, so Scientist_2 is 1 and Cyclist_33 is 32; the
    /// number in a name is not its value.
    /// </summary>
    Scientist_2,
    Miner_3,
    Butcher_4,
    Thug_5,
    Farmer_6,
    Maniac_7,
    Zombie_8,
    Military_9,
    Flying_10,
    Boy_11,
    Hunter_12,
    Forester_13,
    Prisoner_14,
    Policeman_15,
    Cowboy_16,
    Cyclist_17,
    Bodybuilder_18,
    Scientist_19,
    Hockey_Player_20,
    Butcher_21,
    Thug_22,
    Pilot_23,
    Worker_24,
    Military_25,
    Flying_26,
    Boy_27,
    Hunter_28,
    Santa_29,
    Prisoner_30,
    Policeman_31,
    Cowboy_32,
    Cyclist_33,

    //сезонные босы
    Boss_season_0 = 100,
    /// <summary>
    /// Bosses continue from 100, so Boss_season_9 is 109, giving ten season bosses.
    /// </summary>
    Boss_season_1,
    Boss_season_2,
    Boss_season_3,
    Boss_season_4,
    Boss_season_5,
    Boss_season_6,
    Boss_season_7,
    Boss_season_8,
    Boss_season_9,

    //клоуны
    Zombie_Clown_0 = 200,
    /// <summary>
    /// Clowns continue from 200, so Zombie_Clown_9 is 209.
    /// </summary>
    Zombie_Clown_1,
    Zombie_Clown_2,
    Zombie_Clown_3,
    Zombie_Clown_4,
    Zombie_Clown_5,
    Zombie_Clown_6,
    Zombie_Clown_7,
    Zombie_Clown_8,
    Zombie_Clown_9
}
