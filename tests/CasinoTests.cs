/*
 * Casino tests start the Casino scene, mostly through Visit, which sets the spin count and marks
 * the casino tutorial done before the scene loads. Kept reads five save counters in a fixed order.
 * Shown maps a slot's icon to an index in that same order, together with the number the slot
 * shows, so a test can add a spin's prize to the right counter and compare the whole array.
 * CanPress requires every given button to be both active in the hierarchy and interactable. The
 * tutorial test calls Game.Start itself, so the tutorial is still pending there.
 */
using System;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CasinoTests
{
    static UIWindowCasino Casino => UIWindowCasino.instance;

    /// <summary>
    /// prepare runs inside Game.Start's prepare, before the scene loads, so a random seed set there
    /// is already in force for the first spin.
    /// </summary>
    static void Visit(int spins, Action prepare = null)
    {
        Game.Start("Casino", save =>
        {
            save.Spins = spins;
            save.SetAbstractStringState(true, "CasinoTutorCompleted");
            prepare?.Invoke();
        });
    }

    static int[] Kept()
    {
        var s = Game.Save;
        // Index 1 is the spin count, which the spin test decrements; Shown's icon order must match
        // this order.
        return new[] { s.Money, s.Spins, s.CountResurrection, s.GetCountSpells(ID_Spell.TNT), s.GetCountSpells(ID_Spell.Mine) };
    }

    // what a slot shows: which of Kept() it raises (by its icon) and by how much
    static (int kept, int count) Shown(SlotReeelOfCasino slot)
    {
        var icons = new[] { Casino.spriteIcomCoin, Casino.spriteIconSpin, Casino.spriteIconResurrection,
            Casino.configSpells.DictSpells[ID_Spell.TNT].sprite, Casino.configSpells.DictSpells[ID_Spell.Mine].sprite };
        // An icon that is not listed gives -1, and the slot's count is parsed from its first Text
        // child.
        return (Array.IndexOf(icons, slot.imageItem.sprite), int.Parse(slot.GetComponentInChildren<Text>().text));
    }

    /// <summary>
    /// Both conditions must hold for every button; with no buttons at all, TrueForAll returns true.
    /// </summary>
    static bool CanPress(params Button[] buttons) => Array.TrueForAll(buttons, b => b.gameObject.activeInHierarchy && b.interactable);

    [Fact]
    public void TwoSpinsEachGiveThePrizeOfTheSlotUnderThePointer()
    {
        // a seed that stops the reel on other slots than the first one
        Visit(2, () => UnityEngine.Random.InitState(2));
        // The pointer's world position is read once, and each spin compares slot positions against
        // it.
        var pointer = Array.Find(Casino.GetComponentsInChildren<Transform>(), t => t.name == "pointer").position;
        for (int spin = 0; spin < 2; spin++)
        {
            // Prizes are read before spinning, while the slots still show what each one will pay.
            var shown = Array.ConvertAll(Casino.slots, Shown);
            var before = Kept();
            Assert.True(Host.Click("buttonExecuteRotate"));
            // The spin is paid at the click, and the button locks until the reel stops.
            Assert.Equal(before[1] - 1, Game.Save.Spins);
            Assert.False(CanPress(Casino.buttonExecuteRotate));
            // Seven seconds let the reel stop and pay.
            Engine.Run(7);

            // A slot within 0.77 units of the pointer counts as under it; if none is, FindIndex
            // gives -1.
            int under = Array.FindIndex(Casino.slots, s => (s.transform.position - pointer).magnitude <= 0.77f);
            Assert.NotEqual(5, under);
            before[1]--;
            // Worked example: with before {1000, 2, 0, 0, 0} and a coin slot showing 50 under the
            // pointer, the expected array is {1050, 1, 0, 0, 0}.
            before[shown[under].kept] += shown[under].count;
            Assert.Equal(before, Kept());
            Assert.Equal(Game.Save.Spins.ToString(), Casino.textCountSpins.text);
            Assert.True(CanPress(Casino.buttonExecuteRotate, Casino.buttonReFillReel, Casino.buttonToMenu));
        }
    }

    [Fact]
    public void TooFewSpinsOpenTheSpinPacksAndAPaidOneAddsItsSpins()
    {
        // With zero spins, pressing rotate opens the spin packs instead of spinning.
        Visit(0);
        Host.Click("buttonExecuteRotate");
        Assert.NotNull(Game.Find<UIWindowBuySpins>());
        UnityEngine.Purchasing.CodelessIAPStoreListener.PayNextPurchase();
        Host.Click("spins_pack_0");
        Engine.Run(1);
        Assert.Null(Game.Find<UIWindowBuySpins>());
        // The first pack raises the spin count from 0 to 10.
        Assert.Equal("10", Casino.textCountSpins.text);
    }

    [Fact]
    public void AnAdForSpinsPaysOnceLoadedThenCountsDown()
    {
        using var server = new HttpListener();
        // Online is needed, because the ad button is only tried with a reachable network check.
        Visit(0, () => Game.Online(server));
        Host.Click("buttonExecuteRotate");
        Host.Click("watchAd");
        // With no ad loaded, watching pays nothing and the window stays usable.
        Engine.Run(1);
        var window = Game.Find<UIWindowBuySpins>();
        Assert.Equal(0, Game.Save.Spins);
        Assert.True(CanPress(window.buttonShowADS.buttonBuy, window.buttonClose));

        AppodealAds.Unity.Api.Appodeal.LoadAdForTest();
        Host.Click("watchAd");
        Engine.Run(1);
        // A loaded ad pays 3 spins and closes the window.
        Assert.Equal(3, Game.Save.Spins);
        Assert.Null(Game.Find<UIWindowBuySpins>());

        Game.Save.Spins = 0;
        Host.Click("buttonExecuteRotate");
        Engine.Run(1);
        window = Game.Find<UIWindowBuySpins>();
        Assert.False(CanPress(window.buttonShowADS.buttonBuy));
        Assert.True(window.textTimer.gameObject.activeInHierarchy);
        // The timer starts near 15 minutes, so one second later it reads 14:5x.
        Assert.Matches("^14:5[0-9]$", window.textTimer.text);
    }

    [Fact]
    public void TheFirstVisitsTutorialEndsInCasinoTutorCompleted()
    {
        // Game.Start is called without Visit, so the tutorial is not yet marked completed.
        Game.Start("Casino");
        Assert.True(CanPress(Casino.buttonExecuteRotate));
        Assert.False(CanPress(Casino.buttonToShop) || CanPress(Casino.buttonReFillReel) || CanPress(Casino.buttonToMenu));

        Host.Click("buttonExecuteRotate");
        Engine.Run(7);
        // The tutorial spin pays one Mine.
        Assert.Equal(1, Game.Save.GetCountSpells(ID_Spell.Mine));
        Assert.True(CanPress(Casino.buttonToShop));
        Assert.False(CanPress(Casino.buttonExecuteRotate) || Game.Save.GetAbstractStringState("CasinoTutorCompleted"));

        Host.Click("buttonToShop");
        Assert.NotNull(Game.Find<UIWindowShop>());
        Assert.False(Game.Save.GetAbstractStringState("CasinoTutorCompleted"));
        Host.Drag("ShopSpellItem(Clone)", "SpellSlot_1", 3);   // the won Mine
        // The tutorial is marked completed only by placing the won spell, not by opening the shop.
        Assert.True(Game.Save.GetAbstractStringState("CasinoTutorCompleted"));
        Assert.False(Casino.buttonToMenu.gameObject.activeSelf);
        Host.Click("buttonClose");
        Engine.Run(1);
        Assert.True(CanPress(Casino.buttonExecuteRotate, Casino.buttonReFillReel, Casino.buttonToMenu, Casino.buttonToShop));
    }
}
