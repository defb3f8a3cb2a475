using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Окна ID_Window: префабы под путями "Windows/<ID_Window>" (UIWindowShop и UIChooseWeapon регистрирует GamePlayScene)
public static class Windows
{
    public const string alternativeClose = "alternativeButtonClose";

    /// <summary>
    /// Builds each window prefab under "Windows/&lt;id&gt;". This is the same path that Loads()
    /// gives the loader.
    /// </summary>
    public static void Register()
    {
        var pause = Window<UIPause>(ID_Window.WindowPause, "Pause");
        Build.Fill(pause, alternativeClose);

        var setting = Window<UIWindowSetting>(ID_Window.WindowSetting, "Settings");
        setting.buttonsForSettingSound = Tuner(setting, TypeAudio.sound, "Sound");
        setting.buttonsForSettingMusic = Tuner(setting, TypeAudio.music, "Music");
        Build.Fill(setting, alternativeClose);

        var defeat = Window<UIWindowDefeat>(ID_Window.WindowDefeat, "Defeat");
        Build.Fill(defeat, alternativeClose);
        Sound(defeat.soundSource);

        var victory = Window<UIWindowVictory>(ID_Window.WindowVictory, "Victory");
        victory.gameObject.AddComponent<Animator>();
        // Three stars, "star1" to "star3", each with its own Animator.
        victory.stars = new Image[3];
        for (int i = 0; i < victory.stars.Length; i++)
        {
            var star = Build.Go("star" + (i + 1), victory.transform);
            victory.stars[i] = star.AddComponent<Image>();
            star.AddComponent<Animator>();
        }
        victory.rootAdditionalFunc = Build.Go("rootAdditionalFunc", victory.transform);
        victory.spicialContentRoot1 = Build.Go("spicialContentRoot1", victory.rootAdditionalFunc.transform);
        victory.spicialContentRoot2 = Build.Go("spicialContentRoot2", victory.rootAdditionalFunc.transform);
        victory.buttonToAdditionalFunc = Scenes.Button(victory.rootAdditionalFunc, "buttonToAdditionalFunc");
        victory.textInAdditinalButton = Build.Go("textInAdditinalButton", victory.buttonToAdditionalFunc.transform).AddComponent<Text>();
        Build.Fill(victory, alternativeClose);
        Sound(victory.soundSource);

        Build.Fill(Window<UIWindowResurrection>(ID_Window.WindowResurrection, "Resurrection"), alternativeClose);

        var buyResurrection = Window<UIWindowBuyResurrection>(ID_Window.UIWindowBuyResurrection, "BuyResurrection");
        // The pack count 3 is also shown on the item as "+3".
        buyResurrection.selledItems = new[] { Pack(buyResurrection, IAP_Product_ID.rusurrection_pack_0, 3) };
        buyResurrection.warningMessageObj = Warning(buyResurrection);
        buyResurrection.buttonCkeckInternet = Scenes.Button(buyResurrection.warningMessageObj, "buttonCkeckInternet");
        Build.Fill(buyResurrection, alternativeClose);

        Confirm(ID_Window.UIWindowConfirm, true);
        Confirm(ID_Window.UIWindowConfirmV2, true);
        Confirm(ID_Window.UIWindowConfirmV3, true);
        Confirm(ID_Window.UIWindowDialogOK, false);

        var rateUs = Window<UIWindowRateUs>(ID_Window.UIWindowRateUs, "RateUs");
        rateUs.buttonsStar = new Button[5];
        for (int i = 0; i < rateUs.buttonsStar.Length; i++)
        {
            rateUs.buttonsStar[i] = Scenes.Button(rateUs.gameObject, "star" + (i + 1));
        }
        GamePlayData.Set(rateUs, "m_GooglePlayAppUrl", "https://play.google.com/store/apps/details?id=com.zombieranch");
        GamePlayData.Set(rateUs, "m_AppStoreAppUrl", "https://apps.apple.com/app/zombieranch");
        Build.Fill(rateUs, alternativeClose);

        // A null title adds no title label.
        var girl = Window<UIWindowGirlTalk>(ID_Window.UIWindowGirlTalk, null);
        Build.Fill(girl, alternativeClose);
        Sound(girl.soundShoot);

        var buySpins = Window<UIWindowBuySpins>(ID_Window.UIWindowBuySpins, "BuySpins");
        var adItem = Build.Go("item_watchAd", buySpins.transform);
        // This count and the "+3" label from Count(adItem, 3) must stay equal.
        buySpins.buttonShowADS = new ButtonADSForCountebleItems { buttonBuy = Scenes.Button(adItem, "watchAd"), count = 3 };
        Count(adItem, 3);
        buySpins.spinsPacks = new[] { Pack(buySpins, IAP_Product_ID.spins_pack_0, 10) };
        buySpins.warningMessageObj = Warning(buySpins);
        buySpins.buttonCkeckInternet = Scenes.Button(buySpins.warningMessageObj, "buttonCkeckInternet");
        Build.Fill(buySpins, alternativeClose);

        Build.Fill(Window<UIWindowNewSeason>(ID_Window.UIWindowNewSeason, "NewSeason"), alternativeClose);

        var discount = Window<UIWindowDiscountOffer>(ID_Window.UIWindowDiscountOffer, "DiscountOffer");
        // Filled without alternativeClose, unlike the other windows here.
        discount.butttonPurshase = PriceButton(discount.gameObject, "butttonPurshase");
        Build.Fill(discount);

        var discount3 = Window<UIWindow3DiscountOffer>(ID_Window.UIWindow3DiscountOffer, "Discount3Offer");
        // Offer i pairs money_discount_offer_0 + i with offerMoney[i]. For example, i = 2 is the
        // third product, worth 50000. This relies on the three product ids being consecutive in
        // IAP_Product_ID.
        var offerMoney = new[] { 3000, 15000, 50000 };
        for (int i = 0; i < offerMoney.Length; i++)
        {
            // Enum arithmetic: a sum that is not a defined member prints as a number.
            var id = (IAP_Product_ID.money_discount_offer_0 + i).ToString();
            var offer = Build.Go("offer" + i, discount3.transform).AddComponent<UIDiscountOffer>();
            offer.iapButton = PriceButton(offer.gameObject, id);
            offer.iapButton.productId = id;
            offer.amountMoney = offerMoney[i];
            Build.Fill(offer);
        }
        Build.Fill(discount3, alternativeClose);
    }

    public static UILoadData[] Loads()
    {
        // One entry per ID_Window value, including windows whose prefabs are registered elsewhere.
        // The path matches the one in Window<T>().
        var values = Enum.GetValues<ID_Window>();
        var loads = new UILoadData[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            loads[i] = new UILoadData { type = values[i] };
            GamePlayData.Set(loads[i], "path", "Windows/" + values[i]);
        }
        return loads;
    }

    static T Window<T>(ID_Window id, string title) where T : UIWindow
    {
        var go = Build.Prefab("Windows/" + id);
        var window = go.AddComponent<T>();
        if (title != null)
        {
            Label(go, "title", title);
        }
        return window;
    }

    /// <summary>
    /// With withNo false, "buttonNot" and alternativeClose are passed to Build.Fill. Only
    /// UIWindowDialogOK is built that way.
    /// </summary>
    static void Confirm(ID_Window id, bool withNo)
    {
        var confirm = Window<UIWindowConfirm>(id, null);
        if (withNo)
        {
            Build.Fill(confirm);
        }
        else
        {
            Build.Fill(confirm, "buttonNot", alternativeClose);
        }
    }

    static Button[] Tuner(UIWindowSetting setting, TypeAudio type, string title)
    {
        var go = Build.Go(type.ToString(), setting.transform);
        Label(go, "title", title);
        var tunerObject = Build.Go(type + "Volume", go.transform);
        var tuner = tunerObject.AddComponent<TunerByButtons>();
        // Five volume steps, named e.g. "musicVolume1" to "musicVolume5".
        var buttons = new Button[5];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Scenes.Button(tunerObject, type + "Volume" + (i + 1));
        }
        GamePlayData.Set(tuner, "buttons", buttons);
        Build.Fill(tuner);

        var toggleObject = Build.Go(type + "On", go.transform);
        var toggle = toggleObject.AddComponent<Toggle>();
        toggle.targetGraphic = toggleObject.AddComponent<Image>();
        var toggleImage = toggleObject.AddComponent<ToggleChangeImage>();
        toggleImage.m_Toggle = toggle;
        // The cast holds because targetGraphic was set to an Image just above.
        toggleImage.m_Grapics = (Image)toggle.targetGraphic;
        Build.Fill(toggleImage, "m_Animator");
        var muted = toggleObject.AddComponent<ToggleChangeEnabled>();
        muted.m_Toggle = toggle;
        muted.m_Behaviour = Build.Go("mutedMark", toggleObject.transform).AddComponent<Image>();
        muted.inverseEnabled = true;

        var audioTuner = go.AddComponent<AudioTuner>();
        audioTuner.type = type;
        audioTuner.toggleMute = toggle;
        audioTuner.volumeTuner = tuner;
        return buttons;
    }

    static ButtonBuyCountebleItems Pack(UIWindow window, IAP_Product_ID id, int count)
    {
        var item = Build.Go("item_" + id, window.transform);
        // Example: Pack(buySpins, spins_pack_0, 10) makes object "item_spins_pack_0" with
        // productId "spins_pack_0" and label "+10".
        var button = PriceButton(item, id.ToString());
        button.productId = id.ToString();
        Count(item, count);
        return new ButtonBuyCountebleItems { buttonBuy = button, count = count };
    }

    // Кнопка покупки с ценой магазина в priceText (IAPButton.UpdateText)
    static IAPButton PriceButton(GameObject parent, string name)
    {
        var button = Scenes.Button(parent, name).gameObject.AddComponent<IAPButton>();
        button.priceText = Build.Go("priceText", button.transform).AddComponent<Text>();
        return button;
    }

    static void Count(GameObject item, int count)
    {
        // The label shows the count with a plus sign, e.g. "+3".
        Build.Go("count", item.transform).AddComponent<Text>().text = "+" + count;
    }

    static GameObject Warning(UIWindow window)
    {
        var warning = Build.Go("warningMessageObj", window.transform);
        Label(warning, "message", "NoConnection");
        return warning;
    }

    static void Label(GameObject parent, string name, string id)
    {
        Build.Go(name, parent.transform).AddComponent<TranslatableUIText>().id = id;
    }

    static void Sound(AudioSource source)
    {
        source.gameObject.AddComponent<LoadVolume>().typeAudio = TypeAudio.sound;
    }
}
