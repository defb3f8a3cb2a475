/*
 * Shows the end-of-level result, pays any star-based money bonus and counts the earned total up on
 * screen before the player may leave. Start locks the buttons, pauses the music and launches
 * ProgramUpScores. ProgramUpScores compares the money modifier of the level's saved star record
 * with this run's, credits the difference and, in the victory subclass, saves the new star count.
 * When the two-second count-up ends, OnCompleteUpScore unlocks the buttons; subclasses extend that
 * hook, and GiveDoubleAward reuses the stored total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public abstract class UIWindowCompleteLevel : UIWindow
{
    public AudioSource soundSource;
    public Button buttonExit;
    public Button buttonRestart;
    public Text textCountScores;

    /// <summary>
    /// Collected plus bonus money of this run, kept so GiveDoubleAward can credit it a second time.
    /// </summary>
    private int sumRecervedMoney;
    /// <summary>
    /// Seconds the displayed total takes to count up from zero.
    /// </summary>
    private const float timeUpScores = 2;

    protected abstract bool isVictory { get; }
    protected abstract ID_Window idWindow { get; }

    protected override void Start()
    {
        base.Start();
        buttonExit.onClick.AddListener(OnClickExit);
        buttonRestart.onClick.AddListener(OnClickRestart);
        // Buttons stay locked until OnCompleteUpScore, so the player cannot leave before the
        // payout and star save have run.
        SetInteractibleButtons(false);

        StartCoroutine(ProgramUpScores());

        soundSource.Play();
        MusicBox.instance.audioPlayer.Pause();
    }

    protected virtual void SetInteractibleButtons(bool active)
    {
        buttonExit.interactable = active;
        buttonRestart.interactable = active;
    }

    protected virtual void OnClickExit()
    {
        // Stops the count-up and any subclass coroutines so they do not keep updating the window
        // after it is closed.
        StopAllCoroutines();
        CallBackHideDestoyWindow();
        GamePlayManager.instance.ToMetaGameState();
    }

    private void OnClickRestart()
    {
        StopAllCoroutines();
        CallBackHideDestoyWindow();
        GamePlayManager.instance.RestartScene();
        MusicBox.instance.audioPlayer.UnPause();
    }

    private IEnumerator ProgramUpScores()
    {
        // The saved record must be read before the victory branch below overwrites it; otherwise
        // both modifiers would match and no bonus would be paid.
        int previousHasStarsInThisLevel = UserSaves.instance.GetCountStarsForLevel(UserSaves.instance.IndexSelectedLevel,
            UserSaves.instance.IndexSelectedSeason);
        float previousMoneyMod = GetModMoneyByStars(previousHasStarsInThisLevel);

        byte hasStarsByGame = GetStarsCountByGameResult();
        float currentMoneyMod = GetModMoneyByStars(hasStarsByGame);

        // Only an improvement over the saved record pays extra, and only by the gap between the
        // modifiers. Example: saved 1.25 and now 1.5 give a factor of 1.25; with 80 collected
        // coins additionalMoney is 20 and the total shown is 100. On defeat both modifiers are the
        // defeat value, so the factor is 1 and no bonus is added.
        float moneyMod = previousMoneyMod < currentMoneyMod ? currentMoneyMod - previousMoneyMod + 1 : 1;

        int collectedMoney = GamePlayManager.instance.CollectedMoney;
        int additionalMoney = (int)(collectedMoney * (moneyMod - 1));
        // Only the bonus is credited here; the collected coins count toward the displayed total
        // but are not added to Money in this method.
        UserSaves.instance.Money += additionalMoney;
        sumRecervedMoney = additionalMoney + collectedMoney;

        Debug.Log(string.Format("Денег собрано {0} Дополнительно денег {1} Всего прибыль {2}", collectedMoney, additionalMoney, sumRecervedMoney));

        //если этот экран победы
        if (this is UIWindowVictory)
        {
            UserSaves.instance.SetCountStarsForCurrentLevel(GetStarsCountByGameResult());
        }

        float timePassed = 0;

        while (timePassed < timeUpScores)
        {
            yield return new WaitForEndOfFrame();
            timePassed += Time.deltaTime;
            float coeff = timePassed / timeUpScores;
            // Linear count-up: with a total of 100, the text shows 25 after 0.5 s.
            textCountScores.text = ((int)(sumRecervedMoney * coeff)).ToString();
        }

        // The loop ends on elapsed time rather than on the value, so the exact total is written
        // once it finishes.
        textCountScores.text = sumRecervedMoney.ToString();

        OnCompleteUpScore();
    }

    protected void GiveDoubleAward()
    {
        UserSaves.instance.Money += sumRecervedMoney;
        textCountScores.text = (sumRecervedMoney * 2).ToString();
        Debug.Log(string.Format("Собранные деньги удвоены, всего игрок получил: {0}", (sumRecervedMoney * 2).ToString()));
    }

    /// <summary>
    /// Метод возвращает количество звёзд, которые игрок получил, закончив текущий уровень.
    /// ДОПУСКАЕТСЯ, ЧТО ЭТОТ МЕТОД МОЖНО ВЫЗВАТЬ ПРИЗОВИНАТО В ТЕЧЕНИИ ИГРЫ, т.к. в нем
    /// используются данные относительно текущей игры, а не данные относительно всей игры в целом (глобальные данные игры).  
    /// </summary>
    public byte GetStarsCountByGameResult()
    {
        var homeDamageReceiver = Home.instance.damageReceiver;

        float healthModificated = homeDamageReceiver.progress;

        // Bands are checked from the highest down; home progress below the one-star threshold
        // yields 0 stars.
        if (healthModificated >= GameConfig.min_hp_home_for_3_star)
            return 3;
        else if (healthModificated >= GameConfig.min_hp_home_for_2_star
            && healthModificated < GameConfig.min_hp_home_for_3_star)
            return 2;
        else if (healthModificated >= GameConfig.min_hp_home_for_1_star
            && healthModificated < GameConfig.min_hp_home_for_2_star)
            return 1;

        return 0;
    }

    protected virtual void OnCompleteUpScore()
    {       
        SetInteractibleButtons(true);
    }

    public float GetModMoneyByStars(int starsCount)
    {
        // Defeat ignores the star count, so both modifiers in ProgramUpScores come out equal on
        // defeat.
        if (!isVictory)
        {
            return GameConfig.money_mod_for_defeat;
        }

        // -1 and any count outside 0..3 map to a neutral factor of 1.
        if (starsCount == -1)
        {
            return 1f;
        }
        if (starsCount == 0)
        {
            return GameConfig.money_mod_for_victory_with_0_stars;
        }
        if (starsCount == 1)
        {
            return GameConfig.money_mod_for_victory_with_1_stars;
        }
        if (starsCount == 2)
        {
            return GameConfig.money_mod_for_victory_with_2_stars;
        }
        if (starsCount == 3)
        {
            return GameConfig.money_mod_for_victory_with_3_stars;
        }

        return 1f;
    }
}
