/*
 * Battle tests start level 1 of the first season through the local Play helper, then let the
 * engine run and check hit points, save values and the gameplay bars. Play shortens each wave's
 * time and delay before it calls the optional prepare, so a test can still change the save, the
 * level's waves or a zombie prefab's speed and damage. Level and Prefab load the assets that these
 * edits change. Each test waits with Game.Until under a time bound, and only then asserts on the
 * scene.
 */
using System;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void GunsClearTwoWavesOfTwoKindsAndEachKillGivesItsCoins()
    {
        // Range 20 reaches the zombies, so the guns alone clear both waves; the victory window
        // must appear within 30 s.
        Play(20);
        Assert.True(Game.Until(() => Game.Find<UIWindowVictory>() != null, 30));
        Engine.Run(2.5f);
        // 2 + 1 bodybuilders at 10 coins and a scientist at 15, times 10 for the level's first 3 stars
        Assert.Contains("textCountScores: 450", Host.Show());
        // Game.Play starts the player with 1000 coins, and the 450 shown are added: 1000 + 450 =
        // 1450.
        Assert.Equal(1450, Game.Save.Money);
    }

    [Fact]
    public void MeleeZombiesBreakTheFenceThenHurtTheHome()
    {
        // Range 0 lets the guns hit nothing, so the zombies reach the fence.
        Play(0, save =>
        {
            save.WallUpgrade = 0;
            // Keeping only the first wave leaves just that wave's zombies in the level.
            Level().waves = new[] { Level().waves[0] };
            var melee = Prefab<Zombie_Melee>("Zombie_Melee");
            melee.speed = 5;
            melee.damage = 30;
        });
        // Home hit points below 100 prove that a zombie got past the fence.
        Assert.True(Game.Until(() => Home.instance.damageReceiver.hp < 100, 20));
        var ui = Game.Find<UIGamePlay>();
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "WallDestroyed_0(Clone)");
        Assert.Equal(0, ui.WallBar_HP.fillAmount);
        Assert.True(ui.HomeBar_HP.fillAmount < 1);
        // the fence hurt back every zombie that struck it
        Assert.All(UnityEngine.Object.FindObjectsOfType<Zombie>(), z => Assert.True(z.damageReceiver.hp < 30));
    }

    [Fact]
    public void StonesOfARangedZombieHurtTheFence()
    {
        Play(0, save =>
        {
            save.WallUpgrade = 0;
            var wave = Level().waves[1];
            // Only the second zombie entry of the second wave is kept, so a single kind attacks.
            wave.zombies = new[] { wave.zombies[1] };
            Level().waves = new[] { wave };
            Prefab<Zombie_Ranged>("Zombie_Ranged").speed = 5;
        });
        Assert.True(Game.Until(() => Wall.instance.damageReceiver.hp < 100, 15));
        // 0.95, compared to 3 decimals, is a 5 % loss of the fence bar.
        Assert.Equal(0.95f, Game.Find<UIGamePlay>().WallBar_HP.fillAmount, 3);
    }

    [Fact]
    public void AShotAimedByHandHitsAZombieOutOfRangeThenTheGunsGoBackToAuto()
    {
        // Range 9 with speed 0 keeps the zombie standing out of the guns' reach.
        Play(9, save => Prefab<Zombie_Melee>("Zombie_Melee").speed = 0);
        var zombies = SceneObjectsRegistry.instance.zombies;
        Assert.True(Game.Until(() => zombies.Count > 0, 10));
        var zombie = zombies[0];
        var ui = Game.Find<UIGamePlay>();
        Engine.Run(1);
        // Still 30 after 1 s proves that the automatic guns cannot reach it.
        Assert.Equal(30, zombie.damageReceiver.hp);

        // A tap 0.5 units to the zombie's right still hits, and one manual shot takes 10: 30 → 20.
        Assert.True(Host.Tap(zombie.transform.position.x + 0.5f, zombie.transform.position.y));
        Assert.Equal(20, zombie.damageReceiver.hp);
        Assert.True(ui.indicatorManualShooting.enabled);
        Engine.Run(1.5f);
        Assert.False(ui.indicatorManualShooting.enabled);
        // After 1.5 s the guns are back on auto, and they still miss, so hit points stay at 20.
        Assert.Equal(20, zombie.damageReceiver.hp);
    }

    [Fact]
    public void TheFlameTowerShowsItsFlameOnlyWhileItShoots()
    {
        Play(0, save =>
        {
            save.HomeUpgrade = 1;
            save.SetWeaponUpgrade(ID_Weapon.FlameTower, 0);
            save.AddInstancedWeapon(ID_Weapon.FlameTower, ID_SlotWeapon.Slot_2);
        });
        // The tower is found before the UI is up, so its state is read from the very start.
        var flame = Game.Find<FlameTower>();
        Assert.True(Game.Until(() => Game.Find<UIGamePlay>() != null, 10));
        Assert.False(flame.IsShooting);
        Assert.False(flame.flameLine.m_Particles.isEmitting);
        Assert.True(Game.Until(() => flame.IsShooting, 20));
        Assert.True(flame.flameLine.m_Particles.isEmitting);
    }

    // A player past the tutorials, a gun of that range in the first slot, starts level 1 of season 1; its waves come quickly
    static void Play(float gunRange, Action<UserSaves> prepare = null)
    {
        Game.Play(gunRange, save =>
        {
            foreach (var wave in Level().waves)
            {
                // One second per wave and half a second between waves keep each test short;
                // prepare runs after this and can override it.
                wave.time = 1;
                wave.deleyToNextWave = 0.5f;
            }
            prepare?.Invoke(save);
        });
    }

    static ConfigSpawnProgram Level()
    {
        // Level 1 of season 1 lives under zero-based names.
        return Resources.Load<ConfigSpawnProgram>("SpawnPrograms/Season_0/Level_0");
    }

    static T Prefab<T>(string name) where T : Zombie
    {
        return Resources.Load<GameObject>("Zombies/" + name).GetComponent<T>();
    }
}
