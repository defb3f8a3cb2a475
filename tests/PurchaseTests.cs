/*
 * Purchase tests start the base with 1000 coins and open the shop's purchase windows. A purchase
 * only succeeds after CodelessIAPStoreListener.PayNextPurchase, so a test can click once unpaid
 * and check that nothing changed. OfferAfter moves the time of the last answer to the pack-2 offer
 * back by a number of minutes. It then switches to the weapons tab and back to the money tab, so
 * the money tab is shown again, and reports whether the offer's buy button is shown. The tests
 * cover coin packs, the offline warning, the discount offer with its waiting time, resurrection
 * packs and the 30-hour offer.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests
{
    static bool Shown(string button)
    {
        // Buttons are matched by object name, among the buttons FindObjectsOfType finds in the
        // scene.
        return UnityEngine.Object.FindObjectsOfType<Button>().Any(b => b.gameObject.name == button);
    }

    // Прошло столько минут с последнего ответа на акцию пакета 2: видна ли акция на вкладке монет
    static bool OfferAfter(int minutes)
    {
        // The time is stored as a file time, taken from the local clock.
        Game.Save.TimePointPurchaseSTOCK_2 = DateTime.Now.AddMinutes(-minutes).ToFileTime();
        Assert.True(Host.Click("toggleWeapons"));
        Assert.True(Host.Click("toggleMoney"));
        return Shown("buttonBuy");
    }

    [Fact]
    public void AnUnpaidCoinPackLeavesTheCoinsAPaidOneAddsThem()
    {
        Game.Base(1000);
        long before = Game.Save.TimePointAnyPurchase;
        Assert.True(Host.Click("buttonAddCoins"));
        Assert.Equal("5000", UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.name == "textAmountMoney").ElementAt(1).text);
        Assert.StartsWith("$", UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == "textRealPrice").text);

        // The third iapButton buys the pack that shows 5000 coins.
        Assert.True(Host.Click("iapButton", 2));
        Assert.Equal(1000, Game.Save.Money);
        // An unpaid click changes neither the coins nor the last purchase time.
        Assert.Equal(before, Game.Save.TimePointAnyPurchase);

        CodelessIAPStoreListener.PayNextPurchase();
        Assert.True(Host.Click("iapButton", 2));
        // 1000 + 5000 = 6000, and the paid purchase also moves the purchase time forward.
        Assert.Equal(6000, Game.Save.Money);
        Assert.True(Game.Save.TimePointAnyPurchase > before);
    }

    [Fact]
    public void WithoutTheStoreOfflineTheMoneyTabShowsTheWarningAndItsRetry()
    {
        Game.Base(1000);
        // The store listener is reset, so the money tab has no store and the game is offline.
        CodelessIAPStoreListener.ResetStandIn();
        Assert.True(Host.Click("buttonAddCoins"));
        Assert.Contains("text message: " + LocalizationFacade.GetTextById("NoConnection"), Host.Show());
        Assert.False(Shown("iapButton"));
        Assert.True(Host.Click("buttonCkeckInternet"));
        // Retrying offline keeps the button usable and still shows no packs.
        Assert.True(Game.Find<UIWindowShop>().moneyTap.buttonCkeckInternet.interactable);
        Assert.False(Shown("iapButton"));
    }

    [Fact]
    public void TheDiscountOfferRefusedWaitsThenBoughtGivesAllThree()
    {
        Game.Base(1000);
        Assert.True(Host.Click("buttonAddCoins"));
        Assert.True(Host.Click("buttonBuy"));
        var offer = Game.Find<UIWindowDiscountOffer>();
        Assert.Equal("30000", offer.textCountCoins.text);
        Assert.Equal("3" + LocalizationFacade.GetTextById("1pc"), offer.textCountHearts.text);
        Assert.Equal("5" + LocalizationFacade.GetTextById("1pc"), offer.textCountSpins.text);
        // The second buttonClose found belongs to the offer window.
        Assert.True(Host.Click("buttonClose", 2));
        Engine.Run(1);
        Assert.True(offer == null);
        Assert.False(Shown("buttonBuy"));
        Assert.False(OfferAfter(59));
        // Refusing hides the offer for one hour: 59 minutes later it is hidden, 61 minutes later
        // it is shown.
        Assert.True(OfferAfter(61));

        Assert.True(Host.Click("buttonBuy"));
        CodelessIAPStoreListener.PayNextPurchase();
        Assert.True(Host.Click("butttonPurshase"));
        Engine.Run(1);
        Assert.True(Game.Find<UIWindowDiscountOffer>() == null);
        Assert.Equal(31000, Game.Save.Money);
        Assert.Equal(3, Game.Save.CountResurrection);
        // 6 spins are 5 more than the 1 the player had, alongside 1000 + 30000 = 31000 coins and 3
        // resurrections.
        Assert.Equal(6, Game.Save.Spins);
        Assert.False(OfferAfter(61));
        // After a purchase the wait is longer: still hidden at 61 minutes, shown at 601 minutes.
        Assert.True(OfferAfter(601));
    }

    [Fact]
    public void APaidResurrectionPackAddsItsCountAndCloses()
    {
        Game.Base(1000);
        Assert.True(Host.Click("buttonAddResurrection"));
        CodelessIAPStoreListener.PayNextPurchase();
        Assert.True(Host.Click("rusurrection_pack_0"));
        Engine.Run(1);
        // Resurrection pack 0 adds 3.
        Assert.Equal(3, Game.Save.CountResurrection);
        Assert.True(Game.Find<UIWindowBuyResurrection>() == null);
        Assert.Contains("button buttonPlay", Host.Show());
    }

    [Fact]
    public void ThirtyHoursWithoutAPurchaseOpenTheOfferAndClosingRestartsThem()
    {
        // 31 hours without a purchase passes the 30-hour mark, so the offer opens when the base
        // starts.
        Game.Base(1000, save => save.TimePointAnyPurchase = DateTime.Now.AddHours(-31).ToFileTime());
        Assert.NotNull(Game.Find<UIWindow3DiscountOffer>());
        Assert.True(Host.Click("buttonCloseWindow"));
        Engine.Run(1);
        Assert.True(Game.Find<UIWindow3DiscountOffer>() == null);
        // Closing resets the last purchase time to now, which restarts the 30 hours.
        Assert.True(DateTime.Now - DateTime.FromFileTime(Game.Save.TimePointAnyPurchase) < TimeSpan.FromMinutes(1));

        // The restart reads the save file, and the restarted time keeps the offer closed.
        Game.Restart("GamePlay");
        Assert.True(Game.Find<UIWindow3DiscountOffer>() == null);
    }
}
