/*
 * Navigation tests start a scene with Game.Start, press buttons or keys through Host, and read the
 * active scene's name. SignInWithCloudMoney signs in and stores, under the cloud save key, a copy
 * of the current save's JSON in which only the money differs. This makes the first scene's pull
 * visible in Game.Save.Money. The tests cover the first scene's cloud pull and later push, the
 * season and level map, the main menu's shop, and the quit confirmation in two scenes.
 */
using System.Net;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NavigationTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    static void SignInWithCloudMoney(int money)
    {
        PlayGamesPlatform.SignInForTest();
        // The money is swapped by an exact text match on "MoneyCount": followed by the current
        // value, so if that text is missing, the cloud copy keeps the local money.
        var cloud = Game.Save.GetSavedDataAsJsonString().Replace("\"MoneyCount\":" + Game.Save.Money, "\"MoneyCount\":" + money);
        PlayGamesPlatform.SavedGames["GeneralGameSave"] = Encoding.ASCII.GetBytes(cloud);
    }

    [Fact]
    public void SignedInFirstScenePullsTheCloudSaveOncePerDeviceThenTheBasePushesOnTheWayToTheCasino()
    {
        using (var server = new HttpListener())
        {
            Game.Start("FirstScene", save =>
            {
                // All tutorials are marked done and four more levels are opened and selected, so
                // the base starts past the levels where the casino is off.
                save.SetAbstractStringState(true, "AllTutorialsCompleted");
                for (int i = 0; i < 4; i++)
                {
                    save.OpenNextLevel();
                    save.SelectNextLevel();
                }
                Game.Online(server);
                SignInWithCloudMoney(7777);
            });
            // Three seconds let the first scene pull the cloud save and move on to the base.
            Engine.Run(3);
            Assert.Equal("GamePlay", Scene);
            // No confirm window appears: the cloud money replaced the local money without asking.
            Assert.Null(Game.Find<UIWindowConfirm>());
            Assert.Equal(7777, Game.Save.Money);
            string shown = Host.Show();
            Assert.Contains("textMoney: 7777", shown);
            // Line ends are normalized, so the leaderboard button must be shown as a line of its
            // own.
            Assert.Contains("button buttonToLeaderBoard\n", shown.Replace("\r", ""));

            // The cloud is emptied, so the key found in the casino can only come from a push on
            // the way.
            PlayGamesPlatform.SavedGames.Clear();
            Assert.True(Host.Click("buttonToCasino"));
            Engine.Run(1.5f);
            Assert.Equal("Casino", Scene);
            Assert.Contains("GeneralGameSave", PlayGamesPlatform.SavedGames.Keys);

            // the next start on this device does not pull again
            Game.Restart("FirstScene");
            // A different cloud value of 5 would show if the save were pulled again.
            SignInWithCloudMoney(5);
            Engine.Run(3);
            Assert.Equal("GamePlay", Scene);
            Assert.Equal(7777, Game.Save.Money);
        }
    }

    [Fact]
    public void TheMapChoosesALevelOfTheSecondSeasonAndStartsItWhileALockedLevelDoesNotReact()
    {
        Game.Start("LevelsMap", save =>
        {
            // Each pass gives the current level 2 stars and then opens and selects the next level;
            // after the loop, selected index 2 shows up on the second season's map.
            for (int i = 0; i < 17; i++)
            {
                save.SetCountStarsForCurrentLevel(2);
                save.OpenNextLevel();
                save.SelectNextLevel();
            }
            // The map opens on the first season even though the selected level is in the second.
            save.IndexSelectedSeason = 0;
        });
        var map = Game.Find<UILevelMap>();
        Assert.False(map.buttonPreviousSeason.targetGraphic.enabled);
        // Level 15 of the first season is open.
        Assert.True(map.buttonsLevel[14].targetButton.interactable);
        Assert.Equal(map.spriteEnabledSeason, map.selectSeasonMarks[0].sprite);

        Assert.True(Host.Click("buttonNextSeason"));
        string shown = Host.Show();
        Assert.Contains("text viewedSeason: " + SeasonNumber.BuildString(1), shown);
        Assert.Equal(map.spriteEnabledSeason, map.selectSeasonMarks[1].sprite);
        Assert.Equal(map.spriteDisabledSeason, map.selectSeasonMarks[0].sprite);
        Assert.True(Game.Find<BG_Of_Season>().backgrounds[1].activeSelf);
        Assert.False(Game.Find<BG_Of_Season>().backgrounds[0].activeSelf);
        Assert.True(map.buttonPreviousSeason.targetGraphic.enabled);
        Assert.False(map.buttonNextSeason.interactable);
        // Stars 0 and 1 share a sprite and star 2 differs, which shows a first level with 2 stars.
        Assert.Equal(map.buttonsLevel[0].stars[0].sprite, map.buttonsLevel[0].stars[1].sprite);
        Assert.NotEqual(map.buttonsLevel[0].stars[1].sprite, map.buttonsLevel[0].stars[2].sprite);
        // Level 4 of the second season is past the last opened level, so it stays locked.
        Assert.False(map.buttonsLevel[3].targetButton.interactable);

        // A locked level neither starts nor changes the selection, which stays at index 2.
        Host.Click("level4");
        Engine.Run(1.5f);
        Assert.Equal("LevelsMap", Scene);
        Assert.Equal(2, Game.Save.IndexSelectedLevel);

        // Level 2 selects index 1 of season index 1 and starts the loading fade.
        Assert.True(Host.Click("level2"));
        Assert.Equal(1, Game.Save.IndexSelectedLevel);
        Assert.Equal(1, Game.Save.IndexSelectedSeason);
        shown = Host.Show();
        Assert.Contains("text levelNumber: " + LevelNumber.BuildString(1), shown);
        Assert.Contains("text seasonAndLevelNumber: " + SeasonAndLevelNumber.BuildString(), shown);
        Assert.Contains(SeasonNumber.BuildString(1), SeasonAndLevelNumber.BuildString());
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<TimeDestructor>(), fade => fade.name == "LoadingFadeIn(Clone)");
        Engine.Run(0.5f);
        Assert.Equal("LevelsMap", Scene);
        Engine.Run(1);
        // The scene changes between 0.5 s and 1.5 s after the click.
        Assert.Equal("GamePlay", Scene);
        Assert.Contains(SeasonAndLevelNumber.BuildString(), Host.Show());
    }

    /// <summary>
    /// Escape opens a confirm window whose text is the localized QuitQuestion.
    /// </summary>
    static UIWindowConfirm AskToQuit()
    {
        Assert.True(Host.Key("Escape"));
        var confirm = Game.Find<UIWindowConfirm>();
        Assert.Equal(LocalizationFacade.GetTextById("QuitQuestion"), confirm.textMessage.text);
        return confirm;
    }

    [Fact]
    public void TheMainMenusShopOpensTheShop()
    {
        Game.Start("MainMenu");
        Assert.True(Host.Click("buttonShop"));
        Assert.NotNull(Game.Find<UIWindowShop>());
    }

    [Fact]
    public void QuittingIsAskedRefusedThenAcceptedInTheMainMenuAndRefusedInTheBase()
    {
        Game.Start("MainMenu");
        AskToQuit();
        Assert.True(Host.Click("buttonNot"));
        Engine.Run(1);
        Assert.Null(Game.Find<UIWindowConfirm>());
        AskToQuit();
        Assert.True(Host.Click("buttonYes"));
        // Accepting sets the engine's quitting flag.
        Assert.True(Engine.Quitting);

        Game.Start("GamePlay");
        // the casino is off on levels 1 to 3 of the first season
        Assert.False(Game.Find<UIMetaGame>().buttonToCasino.interactable);
        AskToQuit();
        Assert.True(Host.Click("buttonNot"));
        Engine.Run(1);
        Assert.False(Engine.Quitting);
        // refusing gave the key back: it asks again
        AskToQuit();
    }
}
