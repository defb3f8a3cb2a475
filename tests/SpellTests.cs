/*
 * Plays the first battle after the tutorial with chosen spells and checks what each spell does to
 * zombies and charges. Battle prepares the save, selects the spells, presses play and runs 3.
 * FirstZombie waits for one zombie and pauses every gun, so only spells change it. TNT and Mine
 * are dragged to points relative to the zombie; Freeze is clicked and is measured by how far the
 * zombie moves.
 */
using UnityEngine;
using Xunit;

public class SpellTests
{
    // Бой первого уровня после обучения, с этими заклинаниями по две штуки
    static void Battle(params ID_Spell[] spells)
    {
        Game.Start("GamePlay", save =>
        {
            save.SetAbstractStringState(true, "AllTutorialsCompleted");
            save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.Slot_0);
            // TNT is removed before the loop, so it is selected again only when it is in the list.
            save.RemoveSelectedSpell(ID_Spell.TNT);
            foreach (var id in spells)
            {
                // After this, each listed spell is at grade 0 with two charges, as the
                // higher-grade test counts on when it upgrades once more to reach grade 1.
                save.UpgradeSpell(id);
                save.AddCountSpell(id, 2);
                save.AddSelectedSpell(id);
            }
        });
        Assert.True(Host.Click("buttonPlay"));
        Engine.Run(3);
    }

    static Zombie[] Zombies()
    {
        return SceneObjectsRegistry.instance.zombies.ToArray();
    }

    // Ждёт первого зомби на поле; пушки молчат, чтобы зомби трогали только заклинания
    static Zombie FirstZombie()
    {
        // The wait has a limit of 10, and Assert.Single fails unless exactly one zombie is present
        // after it.
        Game.Until(() => Zombies().Length > 0, 10);
        foreach (var gun in Object.FindObjectsOfType<GunBase>())
        {
            gun.SetShootingPaused(true);
        }
        return Assert.Single(Zombies());
    }

    [Fact]
    public void DraggedTntKillsZombiesInItsRadiusUsesAChargeAndIsRefusedWhileReloading()
    {
        Battle(ID_Spell.TNT);
        var zombie = FirstZombie();
        int money = Game.Save.Money;
        Vector2 at = zombie.transform.position;

        // Dropped 0.5 to the right of the zombie: one of the two charges is used at once, and 1.5
        // later the zombie is gone and the kill paid 10 coins.
        Assert.True(Host.Drag("TNT", at.x + 0.5f, at.y));
        Assert.Equal(1, Game.Save.GetCountSpells(ID_Spell.TNT));
        Assert.Contains("countSpellsText: 1", Host.Show());
        Engine.Run(1.5f);
        Assert.DoesNotContain(zombie, Zombies());
        Assert.Equal(money + 10, Game.Save.Money);

        // перезарядка: второй бросок не тратит заряд и ничего не бросает
        Host.Drag("TNT", 0, -2);
        Assert.Equal(1, Game.Save.GetCountSpells(ID_Spell.TNT));
        Assert.Null(Object.FindObjectOfType<ProjectileMelee>());
    }

    [Fact]
    public void AHigherGradeGivesTheSpellMorePower()
    {
        // удар молнии бьёт на 20: на грейде 0 зомби с 30 выживает, на грейде 1 (сила 1.5) гибнет
        Battle(ID_Spell.LightingHit);
        Game.Save.UpgradeSpell(ID_Spell.LightingHit);
        var zombie = FirstZombie();
        Vector2 at = zombie.transform.position;
        Assert.True(Host.Drag("LightingHit", at.x, at.y));
        Engine.Run(0.5f);
        Assert.DoesNotContain(zombie, Zombies());
    }

    [Fact]
    public void WithoutChargesASpellDoesNothing()
    {
        Battle(ID_Spell.Freeze);
        FirstZombie();
        Game.Save.SetCountSpells(ID_Spell.Freeze, 0);
        Host.Click("Freeze");
        Assert.Equal(0, Game.Save.GetCountSpells(ID_Spell.Freeze));
        // With 0 charges the click uses nothing and creates no slowing effect.
        Assert.Null(Object.FindObjectOfType<ChangeSpeed>());
    }

    [Fact]
    public void FreezeSlowsTheZombiesForItsTime()
    {
        Battle(ID_Spell.Freeze);
        var zombie = FirstZombie();
        float x = zombie.transform.position.x;
        Engine.Run(1);
        float free = zombie.transform.position.x - x;

        Assert.True(Host.Click("Freeze"));
        Assert.Equal(1, Game.Save.GetCountSpells(ID_Spell.Freeze));
        x = zombie.transform.position.x;
        Engine.Run(1);
        float slowed = zombie.transform.position.x - x;
        // Example: if the zombie moves 1.0 in a free second, it must move between 0.2 and 0.4
        // while frozen, and between 0.9 and 1.1 once the effect ends.
        Assert.InRange(slowed, 0.2f * free, 0.4f * free);

        Engine.Run(3);
        x = zombie.transform.position.x;
        Engine.Run(1);
        Assert.InRange(zombie.transform.position.x - x, 0.9f * free, 1.1f * free);
    }

    [Fact]
    public void AMineWaitsOnTheFieldAndGoesOffWhenAZombieStepsOnIt()
    {
        Battle(ID_Spell.Mine);
        var zombie = FirstZombie();
        Vector2 at = zombie.transform.position;
        // The mine lies 2.5 along x from the zombie, which is still alive; within the next 3 the
        // zombie reaches it, the trigger object is gone, and the zombie has been removed.
        Assert.True(Host.Drag("Mine", at.x + 2.5f, at.y));
        Assert.Equal(1, Game.Save.GetCountSpells(ID_Spell.Mine));
        Assert.NotNull(Object.FindObjectOfType<TriggerInvoker>());
        Assert.True(zombie.damageReceiver.hp > 0);

        Engine.Run(3);
        Assert.Null(Object.FindObjectOfType<TriggerInvoker>());
        Assert.DoesNotContain(zombie, Zombies());
    }
}
