/*
 * Checks that a rewarded video stays loaded through a defeat, a victory and a defeat, and is gone
 * after a second defeat in a row. Each End call restarts from the last end window, tunes the melee
 * zombie prefab and the guns to lose or win, and waits for a fresh window of that kind.
 */
using System.Linq;
using System.Net;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

public class AdTests
{
    [Fact]
    public void AVictoryBreaksARunOfDefeatsSoOnlyTwoDefeatsInARowOfferAnAd()
    {
        using var server = new HttpListener();
        // Static counters outlive earlier tests in the run, so the streaks start from zero.
        UIWindowDefeat.countDefeatInRow = 0;
        UIWindowVictory.countVictoryInRow = 0;
        Game.Start("GamePlay", save =>
        {
            Game.PastTheTutorials(save);
            save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.Slot_0);
            var level = Resources.Load<ConfigSpawnProgram>("SpawnPrograms/Season_0/Level_0");
            level.waves = new[] { level.waves[0] };
            Game.Online(server);
        });
        Appodeal.LoadAdForTest();
        Assert.True(Host.Click("buttonPlay"));
        End<UIWindowDefeat>(false);
        End<UIWindowVictory>(true);
        End<UIWindowDefeat>(false);
        Assert.True(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO));
        End<UIWindowDefeat>(false);
        Assert.False(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO));
        Assert.True(Game.Find<UIWindowDefeat>().buttonRestart.interactable);
    }

    // plays the level (again) with a gun that reaches the bodybuilders or not, until a new end window of that kind has counted up
    static void End<T>(bool gunReaches) where T : UIWindowCompleteLevel
    {
        var old = Game.Find<UIWindowCompleteLevel>();
        if (old != null)
        {
            Assert.True(Host.Click("buttonRestart"));
        }
        var melee = Resources.Load<GameObject>("Zombies/Zombie_Melee").GetComponent<Zombie_Melee>();
        // Edits the loaded prefab: with gunReaches the zombies are slow and weak and guns get
        // range 20; otherwise they are fast and strong against range 0.
        melee.speed = gunReaches ? 1 : 20;
        melee.damage = gunReaches ? 10 : 50;
        foreach (var gun in UnityEngine.Object.FindObjectsOfType<GunBase>())
        {
            gun.DistanceAttack = gunReaches ? 20 : 0;
        }
        Assert.True(Game.Until(() => UnityEngine.Object.FindObjectsOfType<T>().Any(w => w != old), 60));
        Engine.Run(3);
    }
}
