/*
 * Plays short battles on a cut-down first level to check their endings: stars and coins after a
 * victory and a weaker replay, Continue, resurrection and buying one, a spell thrown before
 * victory, pause with its confirmed restart, and the rate window after five victories. Play shapes
 * the level and the save, the tests tune the melee zombie prefab and gun range to win or lose, Win
 * waits for a fresh victory window, and StarsShown counts stars whose Animator got a Show trigger.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleEndTests
{
    [Fact]
    public void AVictoryWithThreeStarsThenAReplayWithFewerGivesNoExtraCoinsKeepsTheStarsAndOpensNoFurtherLevel()
    {
        Play(20, save => Melee().GetComponent<DamageReceiver>().maxHp = 10);
        Win();
        Assert.Equal(3, StarsShown());
        Assert.Contains("textCountScores: 200", Host.Show());
        Assert.Equal(1200, Game.Save.Money);
        Assert.Equal(3, Game.Save.GetCountStarsForLevel(0, 0));
        Assert.True(Game.Save.IsOpened(1, 0));

        // Tougher, faster, harder-hitting zombies on the loaded prefab make the replay earn fewer
        // stars.
        Melee().GetComponent<DamageReceiver>().maxHp = 50;
        Melee().speed = 20;
        Melee().damage = 15;
        Assert.True(Host.Click("buttonRestart"));
        Win();
        Assert.InRange(StarsShown(), 0, 2);
        // The trailing NewLine makes the match exactly 20 and not the start of 200; money grows
        // only by that 20 (1200 to 1220) while the stored 3 stars stay.
        Assert.Contains("textCountScores: 20" + Environment.NewLine, Host.Show());
        Assert.Equal(1220, Game.Save.Money);
        Assert.Equal(3, Game.Save.GetCountStarsForLevel(0, 0));
        Assert.False(Game.Save.IsOpened(2, 0));
    }

    [Fact]
    public void ContinueSelectsTheNextLevelAndReturnsToTheBaseWithoutCountingAnotherVictory()
    {
        Play(20);
        Win();
        Assert.True(Host.Click("buttonContinue"));
        Engine.Run(2);
        Assert.Equal(1, Game.Save.IndexSelectedLevel);
        Assert.False(Game.Save.IsOpened(2, 0));
        // Level 1 has no star count yet (-1) and level 2 stays closed, so Continue counted no
        // second victory.
        Assert.Equal(-1, Game.Save.GetCountStarsForLevel(1, 0));
        var shown = Host.Show();
        // No window is listed and the play button is, so the base screen is back.
        Assert.DoesNotContain("window", shown);
        Assert.Contains("button buttonPlay", shown);
    }

    [Fact]
    public void ADefeatIsUndoneByAResurrectionAndTheBattleGoesOn()
    {
        Play(0, save =>
        {
            save.CountResurrection = 1;
            Melee().speed = 20;
            Melee().damage = 50;
        });
        Assert.True(Game.Until(() => Game.Find<UIWindowResurrection>() != null, 15));
        // The resurrection window stops time; using it spends the one charge and brings the home
        // back to 100 hp and time to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("textCountResurrection: 1", Host.Show());

        Assert.True(Host.Click("buttonResurrection"));
        Assert.Equal(0, Game.Save.CountResurrection);
        Assert.Equal(100, Home.instance.damageReceiver.hp);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("button pauseButton", Host.Show());
    }

    [Fact]
    public void ASpellThrownBeforeTheVictoryIsReadyAgainWhenTheLevelIsReplayed()
    {
        Play(20, save =>
        {
            save.UpgradeSpell(ID_Spell.TNT);
            save.AddCountSpell(ID_Spell.TNT, 2);
        });
        Assert.True(Game.Until(() => Game.Find<UIGamePlay>() != null, 10));
        Assert.True(Host.Drag("TNT", 0, -2));
        // the battle ends while the spell reloads (3 s)
        Assert.True(Game.Until(() => Game.Find<UIWindowVictory>() != null, 2.5f));
        Engine.Run(2.5f);
        Assert.True(Host.Click("buttonRestart"));
        Engine.Run(1);
        Assert.True(Host.Drag("TNT", 0, -2));
        // The drag after the replay works and leaves 0 of the 2 TNT, so both throws were spent.
        Assert.Equal(0, Game.Save.GetCountSpells(ID_Spell.TNT));
    }

    [Fact]
    public void ADefeatWithoutResurrectionsOffersToBuyThemThenEndsInTheDefeatWindow()
    {
        Play(0, save =>
        {
            Melee().speed = 20;
            Melee().damage = 50;
        });
        Assert.True(Game.Until(() => Game.Find<UIWindowResurrection>() != null, 15));
        // With no resurrections left the button opens the window to buy them; closing that leads,
        // after 2.5 s, to the defeat window.
        Assert.True(Host.Click("buttonResurrection"));
        Assert.NotNull(Game.Find<UIWindowBuyResurrection>());

        Assert.True(Host.Click("buttonClose"));
        Engine.Run(2.5f);
        var shown = Host.Show();
        Assert.Contains("window WindowDefeat", shown);
        // NewLine pins the exact button name.
        Assert.Contains("button buttonExit" + Environment.NewLine, shown);
        Assert.True(Host.Click("buttonExit"));
        Engine.Run(1);
        Assert.Contains("button buttonPlay", Host.Show());
        Assert.Equal(100, Home.instance.damageReceiver.hp);
    }

    [Fact]
    public void PauseStopsTimeAndSoundsAndItsRestartAsksFirst()
    {
        Play(20);
        Assert.True(Game.Until(() => Game.Find<UIGamePlay>() != null, 10));
        Engine.Run(0.5f);
        Assert.True(Host.Click("pauseButton"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(MusicBox.instance.audioPlayer.isPlaying);

        Assert.True(Host.Click("buttonRestart"));
        // Restart from pause asks first: No keeps the pause window and time stopped, while Yes
        // restarts with time and music running, spawner progress below 1 and no zombies
        // registered.
        Assert.True(Host.Click("buttonNot"));
        Engine.Run(1);
        Assert.Contains("window WindowPause", Host.Show());
        Assert.Equal(0, Time.timeScale);

        Assert.True(Host.Click("buttonRestart"));
        Assert.True(Host.Click("buttonYes"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(MusicBox.instance.audioPlayer.isPlaying);
        Assert.True(Spawner.instance.ProgressSpawnProgramm < 1);
        Assert.Empty(SceneObjectsRegistry.instance.zombies);
    }

    [Fact]
    public void TheFifthVictoryInARowAsksToRateTheGameOnce()
    {
        Play(20, save => Melee().GetComponent<DamageReceiver>().maxHp = 10);
        // Four wins (i = 1 to 4), each followed by a restart, show no rate window; the fifth is
        // waited for below.
        for (int i = 1; i < 5; i++)
        {
            Win();
            Assert.Null(Game.Find<UIWindowRateUs>());
            Assert.True(Host.Click("buttonRestart"));
        }
        Assert.True(Game.Until(() => Game.Find<UIWindowRateUs>() != null, 20));
        // The rate window comes before the victory window, which appears only after Yes.
        Assert.Null(Game.Find<UIWindowVictory>());
        Assert.True(Game.Save.GetAbstractStringState("ShowedRateUsWindow"));
        Assert.True(Host.Click("buttonYes"));
        Assert.NotNull(Game.Find<UIWindowVictory>());
    }

    // A player past the tutorials, a gun of that range in the first slot, plays level 1 of season 1: one quick wave of two bodybuilders
    static void Play(float gunRange, Action<UserSaves> prepare = null)
    {
        Game.Play(gunRange, save =>
        {
            var level = Resources.Load<ConfigSpawnProgram>("SpawnPrograms/Season_0/Level_0");
            level.waves = new[] { level.waves[0] };
            level.waves[0].time = 0.2f;
            level.waves[0].deleyToNextWave = 0;
            // prepare runs after the level edits, so a test can still change the level or the
            // save.
            prepare?.Invoke(save);
        });
    }

    static Zombie_Melee Melee()
    {
        // The loaded prefab itself, so changes reach zombies spawned afterwards.
        return Resources.Load<GameObject>("Zombies/Zombie_Melee").GetComponent<Zombie_Melee>();
    }

    // until a new victory window counts up its coins and its buttons come on
    static void Win()
    {
        // Waiting for an instance other than old keeps a window left from the last win from ending
        // the wait at once.
        var old = Game.Find<UIWindowVictory>();
        Assert.True(Game.Until(() => UnityEngine.Object.FindObjectsOfType<UIWindowVictory>().Any(v => v != old), 20));
        Engine.Run(2.5f);
    }

    static int StarsShown()
    {
        // The Animator here keeps every trigger name set on it, so a star counts as shown once it
        // got Show.
        return Game.Find<UIWindowVictory>().stars.Count(s => s.GetComponent<Animator>().triggers.Contains("Show"));
    }
}
