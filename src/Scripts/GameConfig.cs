using UnityEngine;


public static class GameConfig {

    //минимальные бары жизни для получения звезд
    public const float min_hp_home_for_3_star = 0.9f;
    public const float min_hp_home_for_2_star = 0.7f;
    public const float min_hp_home_for_1_star = 0.5f;
    //Монетный счет после проигрыша 
    public const float money_mod_for_defeat = 2f;
    //Монетный счет после победы
    public const float money_mod_for_victory_with_0_stars = 7f;
    public const float money_mod_for_victory_with_1_stars = 8f;
    public const float money_mod_for_victory_with_2_stars = 9f;
    public const float money_mod_for_victory_with_3_stars = 10f;

    public const byte maxCountBoxes = 4;
    public const int AmountOfBox = 14;
    //время изготовления одной бутылки заводом без улучшений, в секундах
    public const int secondsForOneBottel = 300;
    public const int priceOneBottel = 400;
    public const int aditionalMoneyForFirstLevel = 2000;
    public const byte countWallGrades = 8;
    public const byte countHomeGrades = 19;
    public const byte countShopGrades = 19;
    public const byte countFactoryGrades = 6;
    public const byte countWeaponGrades = 6;
    //количество максимальных уровней в каждом сезоне
    public const int countLevelsInSeason = 15;
    //общее количество сезонов
    public const int countSesons = 10;
}
