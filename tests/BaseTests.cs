using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BaseTests
{
    // База с пройденными шагами обучения (но без "AllTutorialsCompleted"), с монетами
    static void Base(int money, Action<UserSaves> more = null)
    {
        Game.Start("GamePlay", save =>
        {
            save.Money = money;
            for (int i = 0; i < GamePlayData.TutorialSteps().Length; i++)
            {
                save.SetTutorialAsCompleted(i);
            }
            if (more != null)
            {
                more(save);
            }
        });
    }

    static void Press(Button button)
    {
        button.OnPointerClick(new PointerEventData());
        Engine.Frame();
        Engine.Frame();
    }

    static bool Placed(string name)
    {
        return Array.Exists(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == name);
    }

    static string Tr(string id)
    {
        return LocalizationFacade.GetTextById(id);
    }

    [Fact]
    public void HomeUpgradesTakePricesPlaceGradesAndOpenSlots()
    {
        Base(5000);
        var ui = Game.Find<UIHome>();
        Assert.False(Host.Click("buttonSlot_2"));
        Press(ui.buttonUpgrade);
        Assert.Equal(4600, Game.Save.Money);
        Assert.Equal(1, Game.Save.HomeUpgrade);
        Assert.Equal("2/19", ui.textUpgrade.text);
        Assert.Equal("800", ui.textPrice.text);
        Assert.Equal(150, Home.instance.damageReceiver.maxHp);
        Assert.Equal(0.15f, ui.imageBarHP.fillAmount, 3);
        Assert.False(ui.imageBarDamage.enabled);
        Assert.True(Placed("Grade_1(Clone)"));
        Assert.True(Host.Click("buttonSlot_2"));

        Engine.Run(1);
        Press(ui.buttonUpgrade);
        Assert.Equal(3800, Game.Save.Money);
        Assert.Equal("3/19", ui.textUpgrade.text);
        Assert.True(ui.imageBarDamage.enabled);
        Assert.Equal(4, Home.instance.damageReceiver.damageBack);
        Assert.False(Placed("Grade_1(Clone)"));
        Assert.True(Placed("Grade_2(Clone)"));
    }

    [Fact]
    public void FenceOpensForANewPlayerThenGoesUpGradeByGrade()
    {
        Base(5000);
        var ui = Game.Find<UIWall>();
        var collider = Wall.instance.GetComponent<Collider2D>();
        Assert.Equal(Tr("Open"), ui.textButtonTitle.text);
        Assert.Equal("300", ui.textPrice.text);
        Assert.False(collider.enabled);

        Press(ui.buttonUpgrade);
        Assert.Equal(4700, Game.Save.Money);
        Assert.Equal(0, Game.Save.WallUpgrade);
        Assert.True(collider.enabled);
        Assert.True(Placed("Wall_0(Clone)"));
        Assert.Equal(100, Wall.instance.damageReceiver.maxHp);
        Assert.Equal(Tr("Upgrade"), ui.textButtonTitle.text);
        Assert.Equal("1/8", ui.textUpgrade.text);
        Assert.Equal("600", ui.textPrice.text);

        Press(ui.buttonUpgrade);
        Assert.Equal(4100, Game.Save.Money);
        Assert.Equal(150, Wall.instance.damageReceiver.maxHp);
        Assert.Equal(2, Wall.instance.damageReceiver.damageBack);
        Assert.Equal("2/8", ui.textUpgrade.text);
        Assert.True(Placed("Wall_1(Clone)"));
    }

    [Fact]
    public void WorkshopUpgradesShowGradesAndUnlockTheirWeapons()
    {
        Base(5000, save => save.IndexSelectedLevel = 1);
        var shop = Game.Find<Shop>();
        Press(shop.buttonUpgrade);
        Press(shop.buttonUpgrade);
        Assert.Equal(3500, Game.Save.Money);
        Assert.Equal(2, Game.Save.ShopUpgrade);
        Assert.Equal("3/19", shop.textUpgrade.text);
        Assert.Equal("1500", shop.textPrice.text);
        Assert.True(shop.upgrades[2].gradeSpriteObj.activeSelf);
        Assert.False(shop.upgrades[3].gradeSpriteObj.activeSelf);
        Assert.Equal(0, Game.Save.GetWeaponUpgrade(ID_Weapon.SubmichineGun));
        Assert.Equal(0, Game.Save.GetWeaponUpgrade(ID_Weapon.ShotGun2));
        Assert.Equal(-1, Game.Save.GetWeaponUpgrade(ID_Weapon.MachineGun));
    }

    [Fact]
    public void WorkshopCannotBeUpgradedOnTheFirstLevelBeforeTheTutorialsAreDone()
    {
        Base(5000);
        var shop = Game.Find<Shop>();
        Assert.False(shop.buttonUpgrade.interactable);
        Press(shop.buttonUpgrade);
        Assert.Equal(0, Game.Save.ShopUpgrade);
        Assert.Equal(5000, Game.Save.Money);
    }

    [Fact]
    public void FactoryUpgradesShowGrades()
    {
        Base(5000);
        var factory = Game.Find<FactoryUI>();
        Press(factory.buttonUpgrade);
        Press(factory.buttonUpgrade);
        Assert.Equal(3500, Game.Save.Money);
        Assert.Equal(2, Game.Save.FactoryUpgrade);
        Assert.Equal("3/6", factory.textUpgrade.text);
        Assert.Equal("1500", factory.textPrice.text);
        Assert.True(factory.upgrades[2].gradeSpriteObj.activeSelf);
        Assert.False(factory.upgrades[3].gradeSpriteObj.activeSelf);
    }

    [Fact]
    public void UpgradesStopAtTheirLastGrade()
    {
        Base(50000, save =>
        {
            save.HomeUpgrade = 17;
            save.WallUpgrade = 6;
            save.FactoryUpgrade = 4;
        });
        foreach (var button in new[] { Game.Find<UIHome>().buttonUpgrade, Game.Find<UIWall>().buttonUpgrade, Game.Find<FactoryUI>().buttonUpgrade })
        {
            Press(button);
            Assert.False(button.interactable);
        }
        Assert.Equal(18, Game.Save.HomeUpgrade);
        Assert.Equal(7, Game.Save.WallUpgrade);
        Assert.Equal(5, Game.Save.FactoryUpgrade);
        Assert.Equal(Tr("Max"), Game.Find<UIHome>().textButtonTitle.text);
        Assert.Equal(Tr("Max"), Game.Find<UIWall>().textButtonTitle.text);
        Assert.Equal(Tr("Max"), Game.Find<FactoryUI>().textButtonTitle.text);
    }

    [Fact]
    public void BoxesAreBoughtOneByOneUntilTheButtonHides()
    {
        Base(5000);
        var factory = Game.Find<FactoryUI>();
        Press(factory.buttonBuyBox);
        Assert.Equal(4600, Game.Save.Money);
        Assert.Equal(2, Game.Save.CountBoxes);
        Assert.Equal("600", factory.textPriceOfBox.text);
        Assert.Equal(factory.boxes[2].placeButtonBuy.position, factory.buttonBuyBox.transform.position);

        Press(factory.buttonBuyBox);
        Press(factory.buttonBuyBox);
        Assert.Equal(3200, Game.Save.Money);
        Assert.Equal(4, Game.Save.CountBoxes);
        Assert.False(factory.buttonBuyBox.gameObject.activeSelf);
    }

    [Fact]
    public void TheCarTurnsBottlesIntoCoinsAndEmptiesTheBoxes()
    {
        Base(1000, save =>
        {
            save.CountBoxes = 2;
            save.CountBottels = 16;
        });
        var factory = Game.Find<FactoryUI>();
        Assert.Equal("6400", factory.priceSell.text);
        Assert.True(factory.boxes[1].bottels[1].activeSelf);
        Press(factory.buttonSellBottels);
        Engine.Run(2.5f);
        Assert.Equal(7400, Game.Save.Money);
        Assert.Equal(6400, Game.Save.MoneyEarnedByFactory);
        Assert.Equal(0, Game.Save.CountBottels);
        Assert.Equal("0", factory.priceSell.text);
        Assert.False(factory.boxes[0].bottels[0].activeSelf);
        Assert.False(factory.boxes[1].bottels[1].activeSelf);

        Press(factory.buttonSellBottels);
        Engine.Run(2.5f);
        Assert.Equal(7400, Game.Save.Money);
    }

    [Fact]
    public void WithoutEnoughCoinsEachPurchaseOpensTheShopOnItsMoneyTab()
    {
        Base(100, save => save.IndexSelectedLevel = 1);
        var factory = Game.Find<FactoryUI>();
        foreach (var button in new[] { Game.Find<UIHome>().buttonUpgrade, Game.Find<UIWall>().buttonUpgrade, Game.Find<Shop>().buttonUpgrade, factory.buttonUpgrade, factory.buttonBuyBox })
        {
            Press(button);
            var shop = Game.Find<UIWindowShop>();
            Assert.NotNull(shop);
            Assert.True(shop.moneyTap.toggleTap.isOn);
            Assert.False(UIMetaGame.instance.gameObject.activeSelf);
            Press(shop.buttonClose);
            Engine.Run(1);
            Assert.Null(Game.Find<UIWindowShop>());
            Assert.True(UIMetaGame.instance.gameObject.activeSelf);
        }
        Assert.Equal(100, Game.Save.Money);
        Assert.Equal(0, Game.Save.HomeUpgrade);
        Assert.Equal(-1, Game.Save.WallUpgrade);
        Assert.Equal(0, Game.Save.ShopUpgrade);
        Assert.Equal(0, Game.Save.FactoryUpgrade);
        Assert.Equal(1, Game.Save.CountBoxes);
    }

    [Fact]
    public void AfterTheTutorialsEachUpgradeAsksFirstAndNoLeavesAllAsItWas()
    {
        Base(5000, save => save.SetAbstractStringState(true, "AllTutorialsCompleted"));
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
            Assert.Equal("UIWindowConfirmV3(Clone)", confirm.gameObject.name);
            Assert.Equal(question, confirm.textMessage.text);
            Press(confirm.buttonNot);
            Engine.Run(1);
            Assert.Null(Game.Find<UIWindowConfirm>());
        }
        Assert.Equal(5000, Game.Save.Money);
        Assert.Equal(0, Game.Save.HomeUpgrade);
        Assert.Equal(-1, Game.Save.WallUpgrade);
        Assert.Equal(0, Game.Save.ShopUpgrade);
        Assert.Equal(0, Game.Save.FactoryUpgrade);

        Press(asks[0].Item1);
        Press(Game.Find<UIWindowConfirm>().buttonYes);
        Assert.Equal(1, Game.Save.HomeUpgrade);
        Assert.Equal(4600, Game.Save.Money);
    }
}
