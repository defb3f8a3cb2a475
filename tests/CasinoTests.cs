using System;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CasinoTests
{
    static UIWindowCasino Casino => UIWindowCasino.instance;

    static void Visit(int spins, bool tutorDone = true, Action<UserSaves> prepare = null)
    {
        Game.Start("Casino", save =>
        {
            save.Spins = spins;
            save.SetAbstractStringState(tutorDone, "CasinoTutorCompleted");
            prepare?.Invoke(save);
        });
    }

    static int[] Kept()
    {
        var s = Game.Save;
        return new[] { s.Money, s.Spins, s.CountResurrection, s.GetCountSpells(ID_Spell.TNT), s.GetCountSpells(ID_Spell.Mine) };
    }

    // Что игрок видит на слоте: какой счёт растёт и на сколько
    static (int kept, int count) Shown(SlotReeelOfCasino slot)
    {
        var sprite = slot.imageItem.sprite;
        var spells = Casino.configSpells.DictSpells;
        int kept = sprite == Casino.spriteIcomCoin ? 0 : sprite == Casino.spriteIconSpin ? 1 : sprite == Casino.spriteIconResurrection ? 2
            : sprite == spells[ID_Spell.TNT].sprite ? 3 : sprite == spells[ID_Spell.Mine].sprite ? 4 : -1;
        return (kept, int.Parse(slot.GetComponentInChildren<Text>().text));
    }

    static bool CanPress(Button button) => button.gameObject.activeInHierarchy && button.interactable;

    [Fact]
    public void TwoSpinsEachGiveThePrizeOfTheSlotUnderThePointer()
    {
        // зерно, при котором барабан останавливается на разных слотах, не на начальном
        Visit(2, true, save => UnityEngine.Random.InitState(2));
        Assert.Equal("2", Casino.textCountSpins.text);
        var pointer = Array.Find(Casino.GetComponentsInChildren<Transform>(), t => t.name == "pointer").position;
        for (int spin = 0; spin < 2; spin++)
        {
            var shown = Array.ConvertAll(Casino.slots, Shown);
            Assert.DoesNotContain(shown, s => s.kept < 0);
            var before = Kept();
            Assert.True(Host.Click("buttonExecuteRotate"));
            Assert.Equal(before[1] - 1, Game.Save.Spins);
            Assert.False(CanPress(Casino.buttonExecuteRotate));
            Engine.Run(7);

            int under = 0;
            for (int i = 1; i < Casino.slots.Length; i++)
            {
                if ((Casino.slots[i].transform.position - pointer).magnitude < (Casino.slots[under].transform.position - pointer).magnitude)
                {
                    under = i;
                }
            }
            Assert.NotEqual(5, under);
            before[1]--;
            before[shown[under].kept] += shown[under].count;
            Assert.Equal(before, Kept());
            Assert.Equal(Game.Save.Spins.ToString(), Casino.textCountSpins.text);
            Assert.True(CanPress(Casino.buttonExecuteRotate) && CanPress(Casino.buttonReFillReel) && CanPress(Casino.buttonToMenu));
        }
        Assert.False(Casino.prizeIndicator.gameObject.activeSelf);
    }

    [Fact]
    public void TooFewSpinsOpenTheSpinPacksWhichPayOnlyWhenPaid()
    {
        Visit(0);
        Host.Click("buttonExecuteRotate");
        Assert.NotNull(Game.Find<UIWindowBuySpins>());
        Assert.Equal(0, Game.Save.Spins);

        Host.Click("spins_pack_0");
        Assert.Equal(0, Game.Save.Spins);
        UnityEngine.Purchasing.CodelessIAPStoreListener.PayNextPurchase();
        Host.Click("spins_pack_0");
        Engine.Run(1);
        Assert.Equal(10, Game.Save.Spins);
        Assert.Null(Game.Find<UIWindowBuySpins>());
        Assert.Equal("10", Casino.textCountSpins.text);
    }

    [Fact]
    public void AnAdForSpinsPaysOnceLoadedThenCountsDown()
    {
        using var server = new HttpListener();
        Visit(0, true, save => Online(server));
        try
        {
            Host.Click("buttonExecuteRotate");
            Host.Click("watchAd");
            Engine.Run(1);
            Assert.Equal(0, Game.Save.Spins);
            var window = Game.Find<UIWindowBuySpins>();
            Assert.True(CanPress(window.buttonShowADS.buttonBuy) && CanPress(window.buttonClose));

            AppodealAds.Unity.Api.Appodeal.LoadAdForTest();
            Host.Click("watchAd");
            Engine.Run(1);
            Assert.Equal(3, Game.Save.Spins);
            Assert.Null(Game.Find<UIWindowBuySpins>());

            Game.Save.Spins = 0;
            Host.Click("buttonExecuteRotate");
            Engine.Run(1);
            window = Game.Find<UIWindowBuySpins>();
            Assert.False(CanPress(window.buttonShowADS.buttonBuy));
            Assert.True(window.textTimer.gameObject.activeInHierarchy);
            Assert.Matches("^14:5[0-9]$", window.textTimer.text);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TheFirstVisitsTutorialEndsInCasinoTutorCompleted()
    {
        Visit(1, false);
        Assert.True(CanPress(Casino.buttonExecuteRotate));
        Assert.False(CanPress(Casino.buttonToShop) || CanPress(Casino.buttonReFillReel) || CanPress(Casino.buttonToMenu));

        Host.Click("buttonExecuteRotate");
        Engine.Run(7);
        Assert.Equal(1, Game.Save.GetCountSpells(ID_Spell.Mine));
        Assert.True(CanPress(Casino.buttonToShop));
        Assert.False(CanPress(Casino.buttonExecuteRotate) || Game.Save.GetAbstractStringState("CasinoTutorCompleted"));

        Host.Click("buttonToShop");
        Assert.NotNull(Game.Find<UIWindowShop>());
        Assert.True(Game.Save.GetAbstractStringState("CasinoTutorCompleted"));
        Assert.False(Casino.buttonToMenu.gameObject.activeSelf);
        Host.Click("buttonClose");
        Engine.Run(1);
        Assert.True(CanPress(Casino.buttonExecuteRotate) && CanPress(Casino.buttonReFillReel)
            && CanPress(Casino.buttonToMenu) && CanPress(Casino.buttonToShop));
    }

    // Сеть есть: проверка сети спрашивает свой сервер на этой машине
    static void Online(HttpListener server)
    {
        var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                var context = server.GetContext();
                context.Response.OutputStream.Write(new byte[] { 111, 107 });
                context.Response.Close();
            }
        });
        Environment.SetEnvironmentVariable("INTERNET_CHECK_URL", "http://127.0.0.1:" + port + "/");
    }
}
