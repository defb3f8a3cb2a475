/*
 * Walks the tutorial steps and checks the guide's texts, which buttons are blocked, and the
 * progress saved. Girl builds the text line as Host.Show prints it. Host.Show marks a blocked
 * button with "(can't be pressed)". The tests cover base steps 0 to 2, battle steps 3 and 4,
 * quitting the game, and the fourth level's base steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    static string Girl(string id)
    {
        return "text text: " + LocalizationFacade.GetTextById(id);
    }

    [Fact]
    public void ANewPlayerIsLedThroughTheSlotTheWeaponAndPlay()
    {
        Game.Start("GamePlay");
        string shown = Host.Show();
        Assert.Contains(Girl("tutorial_slot"), shown);
        // The trailing newline proves the line ends right after the name, so this button carries
        // no blocked mark.
        Assert.Contains("button buttonSlot_0\n", shown);
        Assert.Contains("button buttonPlay (can't be pressed)", shown);
        Assert.Contains("button buttonShop (can't be pressed)", shown);

        Assert.True(Host.Click("buttonSlot_0"));
        shown = Host.Show();
        Assert.Contains(Girl("tutorial_weapon"), shown);
        Assert.Contains("button buttonClose (can't be pressed)", shown);
        Assert.True(Host.Click("button"));
        Engine.Run(1);
        shown = Host.Show();
        Assert.Contains(Girl("tutorial_play"), shown);
        Assert.Contains("button buttonPlay\n", shown);
        Assert.Contains("button buttonShop (can't be pressed)", shown);

        // девушка стреляет, потом начинается бой, и остальные кнопки базы свободны
        Assert.True(Host.Click("buttonPlay"));
        Engine.Run(1);
        // Takes the first shown line for the shop button, which throws if there is none, and
        // checks it lost its blocked mark.
        Assert.DoesNotContain("(can't be pressed)", Host.Show().Split('\n').First(l => l.StartsWith("button buttonShop")));
        Engine.Run(6);
        shown = Host.Show();
        Assert.Contains("window UIGamePlay", shown);
        Assert.Contains(Girl("tutorial_clown"), shown);
        // Steps 0 to 2 are stored as done once the battle begins, while step 3 (the clown) is not
        // yet done.
        Assert.True(new[] { 0, 1, 2 }.All(Game.Save.IsTutorialCompleted));
        Assert.False(Game.Save.IsTutorialCompleted(3));
    }

    [Fact]
    public void TheFirstBattleTeachesTheClownAndTheSpell()
    {
        Game.Start("GamePlay", save =>
        {
            save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.Slot_0);
            save.AddCountSpell(ID_Spell.TNT, 1);
            // Marks steps 0 to 2 done, so the battle opens on the clown step.
            for (int i = 0; i < 3; i++)
            {
                save.SetTutorialAsCompleted(i);
            }
        });
        Assert.True(Host.Click("buttonPlay"));
        Engine.Run(10);
        Assert.Contains(Girl("tutorial_clown"), Host.Show());
        var clown = Assert.Single(Zombie_Bonus.allZombies);
        // The clown waits with speed 0 while its step is on.
        Assert.Equal(0, clown.speed);
        Vector2 at = clown.transform.position;
        // a spell thrown while the clown waits does not end the step
        Assert.True(Host.Drag("TNT", 2, 2));
        Engine.Run(3);
        Assert.False(Game.Save.IsTutorialCompleted(3));

        // Two taps on the clown, 1.5 apart, end step 3, after which the TNT count is 5.
        Host.Tap(at.x, at.y);
        Engine.Run(1.5f);
        Host.Tap(at.x, at.y);
        Assert.Equal(5, Game.Save.GetCountSpells(ID_Spell.TNT));
        Assert.True(Game.Save.IsTutorialCompleted(3));

        // зомби у забора, время стоит, пока игрок не бросит заклинание
        Engine.Run(2);
        Assert.Contains(Girl("tutorial_spell"), Host.Show());
        // The spell step holds time scale at 0 with two zombies on the field; the drag below is
        // left unchecked and must restore scale 1, use one charge (5 to 4), pay 20 coins and end
        // step 4.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, SceneObjectsRegistry.instance.zombies.Count);
        int money = Game.Save.Money;
        Host.Drag("TNT", -3, -2);
        Engine.Run(2);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(4, Game.Save.GetCountSpells(ID_Spell.TNT));
        Assert.True(Game.Save.IsTutorialCompleted(4));
        Assert.Equal(money + 20, Game.Save.Money);
        // No guide text remains shown once the steps are over.
        Assert.DoesNotContain("text text: ", Host.Show());
    }

    [Fact]
    public void QuittingTheGameMarksEveryStepDoneAndGivesTheSpells()
    {
        Game.Start("GamePlay");
        Assert.True(Host.Key("Escape"));
        Assert.True(Host.Click("buttonYes"));
        Assert.True(Engine.Quitting);
        // Quitting from the first tutorial step marks every step of TutorialSteps done, sets the
        // all-done flag and gives TNT and FireJar at grade 0, with 5 TNT charges.
        Assert.True(GamePlayData.TutorialSteps().All(s => Game.Save.IsTutorialCompleted(s.id)));
        Assert.True(Game.Save.GetAbstractStringState("AllTutorialsCompleted"));
        Assert.Equal(0, Game.Save.GetSpellUpgrade(ID_Spell.TNT));
        Assert.Equal(5, Game.Save.GetCountSpells(ID_Spell.TNT));
        Assert.Equal(0, Game.Save.GetSpellUpgrade(ID_Spell.FireJar));

        Game.Restart("GamePlay");
        Assert.Null(Game.Find<TutorialManager>());
        Assert.DoesNotContain("(can't be pressed)", Host.Show().Split('\n').First(l => l.StartsWith("button buttonShop")));
    }

    [Fact]
    public void TheFourthLevelsBaseStepsFreeOneButtonEachAndEndTheTutorial()
    {
        Game.Start("GamePlay", save =>
        {
            save.Money = 5000;
            // Index 3 is the fourth level; only steps whose target level is below 3 are marked
            // done, so the fourth level's steps remain.
            save.IndexSelectedLevel = 3;
            foreach (var step in GamePlayData.TutorialSteps().Where(s => s.targetLevel < 3))
            {
                save.SetTutorialAsCompleted(step.id);
            }
        });
        var meta = UIMetaGame.instance;
        var factory = FactoryUI.instance;
        Button[] own = { UIHome.instance.buttonUpgrade, factory.buttonBuyBox, factory.buttonSellBottels, factory.buttonUpgrade, meta.buttonToCasino };
        string[] said = { "tutorial_home", "tutorial_box", "tutorial_bottles", "tutorial_factory", "tutorial_casino" };
        var rest = new[] { meta.buttonPlay, meta.buttonShop, Shop.instance.buttonUpgrade, UIWall.instance.buttonUpgrade, Home.instance.firstWeaponSlot.button };
        for (int i = 0; i < own.Length; i++)
        {
            Assert.Contains(Girl(said[i]), Host.Show());
            // At each step, exactly the step's own button is interactable among the ten buttons,
            // compared in order with Assert.Equal.
            Assert.Equal(new[] { own[i] }, own.Concat(rest).Where(b => b.interactable));
            // Clicks by calling the handler directly; the 5000 coins pay for the home, box and
            // factory actions.
            own[i].OnPointerClick(new PointerEventData());
            Engine.Run(0.5f);
        }
        // последний шаг отдал кнопки назад, обучение пройдено, и игрок уходит в казино
        Assert.True(rest.All(b => b.interactable));
        Assert.True(Game.Save.GetAbstractStringState("AllTutorialsCompleted"));
        // The three paid steps leave home grade 1, two boxes and factory grade 1.
        Assert.Equal(new[] { 1, 2, 1 }, new[] { Game.Save.HomeUpgrade, Game.Save.CountBoxes, Game.Save.FactoryUpgrade });
        Engine.Run(1);
        Assert.NotNull(Game.Find<UIWindowCasino>());
    }
}
