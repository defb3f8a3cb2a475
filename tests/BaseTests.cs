/*
 * Exercises the base screen: upgrades of the home, fence, workshop and factory, buying boxes, the
 * factory's timed output and sale, the money tab opened when coins run short, and the confirm
 * window after the tutorials. Each test builds the base with Game.Base and a coin count, presses
 * buttons through Press, then checks the save, the texts and the placed objects. Prices are read
 * as money deltas: 5000 to 4600 means the first home upgrade cost 400. FactoryAfter rewrites the
 * save's factory stop point and rebuilds the scene so time seems to have passed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BaseTests
{
    /// <summary>
    /// Calls the button's click handler directly, with an empty event, then runs 0.1 s of game time
    /// before the caller checks anything.
    /// </summary>
    static void Press(Button button)
    {
        button.OnPointerClick(new PointerEventData());
        Engine.Run(0.1f);
    }

    /// <summary>
    /// True when any Transform in the scene belongs to an object of exactly that name, such as an
    /// instantiated Grade_1(Clone).
    /// </summary>
    static bool Placed(string name)
    {
        return Array.Exists(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == name);
    }

    static string Tr(string id)
    {
        return LocalizationFacade.GetTextById(id);
    }

    [Fact]
    public void HomeUpgradesPlaceGrades()
    {
        Game.Base(5000);
        var ui = Game.Find<UIHome>();
        Press(ui.buttonUpgrade);
        // The first upgrade costs 400 (5000 to 4600), the second 800 (4600 to 3800).
        Assert.Equal(4600, Game.Save.Money);
        Assert.Equal("2/19", ui.textUpgrade.text);
        Assert.Equal(150, Home.instance.damageReceiver.maxHp);
        Assert.Equal(0.15f, ui.imageBarHP.fillAmount, 3);
        Assert.False(ui.imageBarDamage.enabled);
        Assert.True(Placed("Grade_1(Clone)"));

        Press(ui.buttonUpgrade);
        Assert.Equal(3800, Game.Save.Money);
        Assert.Equal("3/19", ui.textUpgrade.text);
        Assert.True(ui.imageBarDamage.enabled);
        Assert.True(Placed("Grade_2(Clone)"));
    }

    [Fact]
    public void FenceOpensForANewPlayerThenGoesUpAGrade()
    {
        Game.Base(5000);
        var ui = Game.Find<UIWall>();
        var collider = Wall.instance.GetComponent<Collider2D>();
        // Before any purchase the fence shows the localized Open title and its collider is off.
        Assert.Equal(Tr("Open"), ui.textButtonTitle.text);
        Assert.False(collider.enabled);

        Press(ui.buttonUpgrade);
        // Opening costs 300 and turns the collider on; the next grade costs 600 (4700 to 4100).
        Assert.Equal(4700, Game.Save.Money);
        Assert.True(collider.enabled);
        Assert.Equal(100, Wall.instance.damageReceiver.maxHp);
        Assert.Equal("1/8", ui.textUpgrade.text);

        Press(ui.buttonUpgrade);
        Assert.Equal(4100, Game.Save.Money);
        Assert.Equal(150, Wall.instance.damageReceiver.maxHp);
        Assert.Equal("2/8", ui.textUpgrade.text);
        Assert.True(Placed("Wall_1(Clone)"));
    }

    [Fact]
    public void WorkshopUpgradesFromTheSecondLevelAndUnlockWeapons()
    {
        Game.Base(5000);
        var shop = Game.Find<Shop>();
        // At level index 0 the workshop button cannot be used, so the base is built again at level
        // index 1.
        Assert.False(shop.buttonUpgrade.interactable);

        Game.Base(5000, save => save.IndexSelectedLevel = 1);
        shop = Game.Find<Shop>();
        Press(shop.buttonUpgrade);
        Press(shop.buttonUpgrade);
        // Two presses cost 1500 in all (5000 to 3500).
        Assert.Equal(3500, Game.Save.Money);
        Assert.Equal("3/19", shop.textUpgrade.text);
        Assert.True(shop.upgrades[2].gradeSpriteObj.activeSelf);
        Assert.Equal(0, Game.Save.GetWeaponUpgrade(ID_Weapon.ShotGun2));
        Assert.Equal(-1, Game.Save.GetWeaponUpgrade(ID_Weapon.MachineGun));
    }

    [Fact]
    public void FactoryUpgradesShowGrades()
    {
        Game.Base(5000);
        var factory = Game.Find<FactoryUI>();
        Press(factory.buttonUpgrade);
        Press(factory.buttonUpgrade);
        Assert.Equal(3500, Game.Save.Money);
        Assert.Equal("3/6", factory.textUpgrade.text);
        Assert.True(factory.upgrades[2].gradeSpriteObj.activeSelf);
    }

    [Fact]
    public void UpgradesStopAtMax()
    {
        Game.Base(50000, save =>
        {
            save.HomeUpgrade = 17;
            save.WallUpgrade = 6;
            save.FactoryUpgrade = 4;
        });
        var (home, wall, factory) = (Game.Find<UIHome>(), Game.Find<UIWall>(), Game.Find<FactoryUI>());
        foreach (var (button, title) in new[] { (home.buttonUpgrade, home.textButtonTitle), (wall.buttonUpgrade, wall.textButtonTitle), (factory.buttonUpgrade, factory.textButtonTitle) })
        {
            Press(button);
            // One press from each grade set above is expected to reach the last, after which the
            // button is off and the title reads the localized Max.
            Assert.False(button.interactable);
            Assert.Equal(Tr("Max"), title.text);
        }
    }

    [Fact]
    public void BoxesAreBoughtUntilTheButtonHides()
    {
        Game.Base(5000);
        var factory = Game.Find<FactoryUI>();
        Press(factory.buttonBuyBox);
        // After one box the next price shows 600 and the buy button moves to the third box's
        // place.
        Assert.Equal("600", factory.textPriceOfBox.text);
        Assert.Equal(factory.boxes[2].placeButtonBuy.position, factory.buttonBuyBox.transform.position);

        Press(factory.buttonBuyBox);
        Press(factory.buttonBuyBox);
        // Three boxes cost 1800 in all (5000 to 3200); the count is 4 after three buys, so one was
        // there before.
        Assert.Equal(3200, Game.Save.Money);
        Assert.Equal(4, Game.Save.CountBoxes);
        Assert.False(factory.buttonBuyBox.gameObject.activeSelf);
    }

    // time passes for the factory: the save's stop point moves back, then the base is built again
    static FactoryUI FactoryAfter(int minutes)
    {
        // Round-trips the save through JSON so the stop point can be edited as a field; 60 minutes
        // become 36,000,000,000 ticks of 100 ns.
        var save = JsonUtility.FromJson<UserSave>(Game.Save.GetSavedDataAsJsonString());
        save.timePointStopFactoryWork -= TimeSpan.FromMinutes(minutes).Ticks;
        Game.Save.SetSavedDataFromJsonString(JsonUtility.ToJson(save));
        // Each call moves the stop point back from whatever the save then holds, and the returned
        // FactoryUI is the one from the rebuilt scene.
        Game.Restart("GamePlay");
        return Game.Find<FactoryUI>();
    }

    [Fact]
    public void TheFactoryFillsItsBoxesInTimeAndTheCarSellsTheBottles()
    {
        Game.Base(5000);
        var factory = Game.Find<FactoryUI>();
        Assert.Equal("5600", factory.priceSell.text);
        Press(factory.buttonBuyBox);
        Assert.Equal(14, Game.Save.CountBottels);

        // After 60 minutes the sale value is 10400 and box 1 shows bottles up to index 11.
        factory = FactoryAfter(60);
        Assert.Equal("10400", factory.priceSell.text);
        Assert.True(factory.boxes[1].bottels[11].activeSelf);
        Assert.False(factory.boxes[1].bottels[12].activeSelf);
        Press(factory.buttonSellBottels);
        Engine.Run(2.5f);
        // 15000 = 5000 − 400 for the box + 10400 from the sale, checked only after 2.5 s of game
        // time.
        Assert.Equal(15000, Game.Save.Money);
        Assert.Equal(10400, Game.Save.MoneyEarnedByFactory);
        Assert.Equal("0", factory.priceSell.text);

        Press(factory.buttonUpgrade);
        Assert.Equal("1600", FactoryAfter(10).priceSell.text);
        Assert.Equal("11200", FactoryAfter(600).priceSell.text);
    }

    [Fact]
    public void WithoutEnoughCoinsEachPurchaseOpensTheMoneyTab()
    {
        // 100 coins is short for every purchase; level index 1 makes the workshop button usable.
        Game.Base(100, save => save.IndexSelectedLevel = 1);
        var before = Game.Save.GetSavedDataAsJsonString();
        var factory = Game.Find<FactoryUI>();
        foreach (var button in new[] { Game.Find<UIHome>().buttonUpgrade, Game.Find<UIWall>().buttonUpgrade, Game.Find<Shop>().buttonUpgrade, factory.buttonUpgrade, factory.buttonBuyBox })
        {
            Press(button);
            var shop = Game.Find<UIWindowShop>();
            // Each short purchase opens the shop on its money tab and hides the base UI; closing
            // it plus 1 s of game time brings the base UI back.
            Assert.True(shop.moneyTap.toggleTap.isOn);
            Assert.False(UIMetaGame.instance.gameObject.activeSelf);
            Press(shop.buttonClose);
            Engine.Run(1);
            Assert.True(UIMetaGame.instance.gameObject.activeSelf);
        }
        // The unchanged save JSON shows that none of the five presses bought anything.
        Assert.Equal(before, Game.Save.GetSavedDataAsJsonString());
    }

    [Fact]
    public void AfterTheTutorialsEachUpgradeAsksAndNoLeavesAllAsItWas()
    {
        Game.Base(5000, save => save.SetAbstractStringState(true, "AllTutorialsCompleted"));
        var before = Game.Save.GetSavedDataAsJsonString();
        var asks = new[]
        {
            (Game.Find<UIHome>().buttonUpgrade, Tr("Upgrade") + " " + Tr("house") + "?"),
            (Game.Find<UIWall>().buttonUpgrade, Tr("Upgrade") + " " + Tr("fence") + "?"),
            (Game.Find<Shop>().buttonUpgrade, Tr("Upgrade") + " " + Tr("WorkShop") + "?"),
            (Game.Find<FactoryUI>().buttonUpgrade, Tr("Speed up") + " " + Tr("Factory") + "?")
        };
        foreach (var (button, question) in asks)
        {
            Press(button);
            var confirm = Game.Find<UIWindowConfirm>();
            // The question comes from localized words joined by a space and ending in a question
            // mark.
            Assert.Equal("UIWindowConfirmV3(Clone)", confirm.gameObject.name);
            Assert.Equal(question, confirm.textMessage.text);
            Press(confirm.buttonNot);
            Engine.Run(1);
            Assert.Null(Game.Find<UIWindowConfirm>());
        }
        // Answering No to all four leaves the save JSON exactly as it was.
        Assert.Equal(before, Game.Save.GetSavedDataAsJsonString());

        Press(asks[0].Item1);
        Press(Game.Find<UIWindowConfirm>().buttonYes);
        // Yes applies the home upgrade: grade 1 and 400 spent, the same price as the first home
        // upgrade above.
        Assert.Equal((1, 4600), (Game.Save.HomeUpgrade, Game.Save.Money));
    }
}
