using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
    readonly ITestOutputHelper output;
    public BattleTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Explore()
    {
        Game.Start("GamePlay", save =>
        {
            for (int i = 0; i < 25; i++) save.SetTutorialAsCompleted(i);
            save.WallUpgrade = 0;
            save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.Slot_0);
        });
        Resources.Load<ConfigWeaponsList>("Configs/WeaponsList").weapons[0].distanceByGrades = new float[6];
        Host.Click("buttonPlay");
        for (int t = 0; t < 40; t++)
        {
            Engine.Run(1);
            var zs = UnityEngine.Object.FindObjectsOfType<Zombie>();
            output.WriteLine($"t={Time.time:0.0} wall={Wall.instance.damageReceiver.hp} home={Home.instance.damageReceiver.hp} " +
                string.Join(" ", zs.Select(z => $"{z.GetType().Name}({z.transform.position.x:0.0},{z.transform.position.y:0.0}) hp={z.damageReceiver.hp} {z.State}")) +
                " proj=" + UnityEngine.Object.FindObjectsOfType<Projectile>().Length);
        }
        output.WriteLine(Host.Show());
    }
}
