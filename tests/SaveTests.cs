/*
 * Save tests cover the cloud saver's buttons in the main menu, the victory of a signed-in online
 * player, feedback posts, and commands read from GAME_COMMANDS at startup. Ready turns a save into
 * a player past the tutorials with a gun in the first slot, resets the static victory streak and
 * puts the game online against the test's server, which records posted bodies. Win presses play in
 * the base and runs the first level until the victory window. The cloud test counts the saver's
 * static events in a list and checks them in order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void TheCloudKeepsTheSaveOnlyWhenSignedIn()
    {
        var events = new List<string>();
        Action<bool> loaded = ok => events.Add("loaded " + ok);
        Action saved = () => events.Add("saved");
        // The handlers are static events, and they are removed again after the pull so that later
        // tests do not add to this list.
        GPS_CloudSaver.OnDataLoadedFromCloud += loaded;
        GPS_CloudSaver.OnDataSavedInCloud += saved;
        Game.Start("MainMenu");
        Host.Click("Init");
        Game.Save.Money = 777;
        Host.Click("PUSH");
        Host.Click("PULL");
        Host.Click("ReportValueToLeaderBoard");
        // Signed out, PUSH still reports saved but stores nothing, and PULL reports failure.
        Assert.Equal(new[] { "saved", "loaded False" }, events);
        Assert.Empty(PlayGamesPlatform.SavedGames);
        Assert.Empty(PlayGamesPlatform.ReportedScores);
        Assert.Equal(777, Game.Save.Money);

        PlayGamesPlatform.SignInForTest();
        // Init is pressed again after signing in, so the saver sees the signed-in user.
        Host.Click("Init");
        Assert.True(Social.localUser.authenticated);
        Host.Click("PUSH");
        Assert.True(PlayGamesPlatform.SavedGames.ContainsKey("GeneralGameSave"));
        Game.Save.Money = 5;
        Game.Save.Spins = 9;
        // The pull replaces the local 5 coins and 9 spins with the pushed 777 coins and 1 spin.
        Host.Click("PULL");
        GPS_CloudSaver.OnDataLoadedFromCloud -= loaded;
        GPS_CloudSaver.OnDataSavedInCloud -= saved;
        Assert.Equal("loaded True", events[events.Count - 1]);
        Assert.Equal(new[] { 777, 1 }, new[] { Game.Save.Money, Game.Save.Spins });

        Host.Click("DELETE");
        Assert.Empty(PlayGamesPlatform.SavedGames);
        // Deleting empties only the cloud; the restart reads the local file, which still holds
        // 777.
        Game.Restart("MainMenu");
        Assert.Equal(777, Game.Save.Money);
    }

    [Fact]
    public void ASignedInOnlineVictoryReportsTheScoreAndDoublesCoinsOnlyWithAnAd()
    {
        using var server = new HttpListener();
        Game.Start("FirstScene", save =>
        {
            Ready(save, server, null);
            save.MoneyEarnedByFactory = 250;
            PlayGamesPlatform.SignInForTest();
        });
        Engine.Run(3);
        Win();
        int stars = Game.Save.GetCountStarsForLevel(0, 0);
        Assert.InRange(stars, 1, 3);
        // The reported score is stars + 25; for example, 2 stars report 27.
        Assert.Equal(new[] { (GPGSIds.leaderboard_stars_lvl, (long)(stars * 1 + 25)) }, PlayGamesPlatform.ReportedScores);

        var victory = Game.Find<UIWindowVictory>();
        int money = Game.Save.Money;
        int earned = int.Parse(victory.textCountScores.text);
        // Without a loaded ad, doubling adds nothing and both buttons stay usable.
        Host.Click("buttonToAdditionalFunc");
        Engine.Run(1);
        Assert.Equal(money, Game.Save.Money);
        Assert.True(victory.buttonContinue.interactable && victory.buttonToAdditionalFunc.interactable);

        AppodealAds.Unity.Api.Appodeal.LoadAdForTest();
        Host.Click("buttonToAdditionalFunc");
        Engine.Run(1);
        Assert.True(earned > 0);
        Assert.Equal(money + earned, Game.Save.Money);
        // With an ad, the earned amount is paid again and the text shows twice the amount.
        Assert.Equal((2 * earned).ToString(), victory.textCountScores.text);
    }

    [Fact]
    public void FeedbackReachesItsServerAndAnEmptyMessageCannotBeSent()
    {
        using var server = new HttpListener();
        var posted = new List<string>();
        Game.Start("MainMenu", save => Ready(save, server, posted));
        var feedback = Game.Find<UIFeedback>();
        // The feedback goes to the test's server, whose address Game.Online stored in the
        // variable.
        feedback.url = Environment.GetEnvironmentVariable("INTERNET_CHECK_URL");
        Host.Click("buttonSwitchFeedback");
        Assert.True(feedback.windowFeedback.activeSelf);
        // An empty message cannot be sent.
        Assert.False(feedback.buttonSendFeedback.interactable);
        Host.Type("textMessage", "the fence falls");
        Assert.True(feedback.buttonSendFeedback.interactable);
        Host.Click("buttonSendFeedback");
        Engine.Run(1);
        // Sending closes the window, disables the button and clears the text.
        Assert.False(feedback.windowFeedback.activeSelf || feedback.buttonSendFeedback.interactable || feedback.textMessage.text != "");
        var form = WebUtility.UrlDecode(Assert.Single(posted));
        // The form carries the message between markers, followed by the save's JSON.
        Assert.StartsWith("name=test&data= >>>the fence falls<<< ==== SAVE AS JSON:{", form);
        Assert.Contains("\"MoneyCount\":1000", form);

        Host.Click("buttonSwitchFeedback");
        Host.Type("textMessage", "x");
        // Cancelling clears the typed text just as sending does.
        Host.Click("buttonCancelSendFeedback");
        Assert.False(feedback.windowFeedback.activeSelf || feedback.buttonSendFeedback.interactable || feedback.textMessage.text != "");

        Game.Find<tester>().url = feedback.url;
        Host.Click("UploadCurrentSaves");
        Engine.Run(1);
        // The upload of the current save is the second post.
        Assert.Contains("SAVE AS JSON", WebUtility.UrlDecode(posted[1]));
    }

    [Fact]
    public void TheUnlockCommandUnlocksOnlyALockedKnownWeapon()
    {
        var weapons = Enum.GetValues<ID_Weapon>();
        int[] grades = null;
        // Commands are split by semicolons with or without spaces, and only the first command
        // names a locked weapon that exists.
        Environment.SetEnvironmentVariable("GAME_COMMANDS", "unlock weapon Gun2; unlock weapon Gun;unlock weapon Laser9;upgrade weapon Gun3;hello");
        try
        {
            // Grades are read in prepare, before the scene runs the commands.
            Game.Start("FirstScene", save => grades = Array.ConvertAll(weapons, save.GetWeaponUpgrade));
        }
        finally
        {
            // The variable is cleared even if the start fails, so later starts see no commands.
            Environment.SetEnvironmentVariable("GAME_COMMANDS", null);
        }
        // Only Gun2 changes, to grade 0; the already unlocked Gun, the unknown Laser9, the upgrade
        // command and hello leave every other grade as it was.
        grades[(int)ID_Weapon.Gun2] = 0;
        Assert.Equal(grades, Array.ConvertAll(weapons, Game.Save.GetWeaponUpgrade));
    }

    // tutorials done, a gun in the first slot; online: a server of this test keeps what is posted
    static void Ready(UserSaves save, HttpListener server, List<string> posted)
    {
        Game.PastTheTutorials(save);
        save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.Slot_0);
        // The streak is static, so wins from earlier tests would count here.
        UIWindowVictory.countVictoryInRow = 0;
        Game.Online(server, posted);
    }

    // the first level's battle up to the counted victory window
    static void Win()
    {
        Engine.Run(1);
        Assert.True(Host.Click("buttonPlay"));
        Assert.True(Game.Until(() => Game.Find<UIWindowVictory>() != null, 60));
        // Four more seconds let the victory window count its coins before they are read.
        Engine.Run(4);
    }
}
