/*
 * Handles the workshop upgrade button and the shop window button. The saved ShopUpgrade level
 * indexes upgrades: that grade's price is shown and charged, and the sprite objects of all grades
 * up to the current level are shown. Buying takes the current grade's price, raises the saved
 * level, reveals the next grade's sprite and refreshes the labels. Without enough coins, the shop
 * window can open on its money tab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(-10)]
public class Shop : MonoBehaviour {
    public static Shop instance;

    [Serializable]
    public struct ShopUpgrade {
        public PriceInCoins price;
        public GameObject gradeSpriteObj;
    }
    public ShopUpgrade[] upgrades;

    public Button buttonShop;
    public Button buttonUpgrade;
    public Text textUpgrade;
    public Text textPrice;
    public Text textButtonTitle;
    public Image imageCoin;
    const string idTextTitle = "WorkShop";
    /// <summary>
    /// upgrades needs an entry for every index up to maxUpgradeIndex, because after the last
    /// purchase currentGrade is read at that index.
    /// </summary>
    const int maxUpgradeIndex = UserSave.maxIndexShopUpgrade;

    public bool isOpenShopIfNotMoney = true;

    public ShopUpgrade currentGrade { get => upgrades[UserSaves.instance.ShopUpgrade]; }

    public void SetVisableUIMetaGame (bool active) {
    }
    private void Awake () {
        instance = this;
    }
    void Start () {

        buttonShop.onClick.AddListener (OnClickButtonShop);

        for (int i = 0; i < upgrades.Length; i++) {
           // Every grade up to and including the saved level is shown, e.g. level 1 shows grades 0
           // and 1.
           upgrades[i].gradeSpriteObj.SetActive(i <= UserSaves.instance.ShopUpgrade);
        }
        UpdateUI ();

        buttonUpgrade.onClick.AddListener (OnClickButtonUpgrade);
        UpdateInteractibleButtonUpgrade ();
    }

    private void OnClickButtonShop()
    {
        // Opening the shop pauses the camera and hides the meta UI; the close callback undoes
        // both.
        CameraController.instance.SetPaused (true);
        UIMetaGame.instance.gameObject.SetActive(false);
        UIFactory.MakeWindow (ID_Window.UIWindowShop, OnCoseWindowShop);
    }

    private void OnCoseWindowShop () {
        CameraController.instance.SetPaused (false);
        UIMetaGame.instance.gameObject.SetActive(true);
    }

    private void OnChangeSelectedSeason (int obj) {
        UpdateInteractibleButtonUpgrade ();
    }

    private void OnChangeSelectedLevel (int obj) {
        UpdateInteractibleButtonUpgrade ();
    }

    private void UpdateInteractibleButtonUpgrade () {
        if (UserSaves.instance.ShopUpgrade != maxUpgradeIndex) {

            if (UserSaves.instance.GetAbstractStringState ("AllTutorialsCompleted")) {
                buttonUpgrade.interactable = true;
            } else {
                // Before the tutorials are done, upgrading is blocked only on the first level of
                // the first season.
                if (UserSaves.instance.IndexSelectedSeason == 0)
                    buttonUpgrade.interactable = UserSaves.instance.IndexSelectedLevel >= 1;
                else
                    buttonUpgrade.interactable = true;
            }
        } else {
            buttonUpgrade.interactable = false;
        }
    }

    private void UpdateUI () {
        int upgradeIndex = UserSaves.instance.ShopUpgrade;
        if (upgradeIndex == maxUpgradeIndex) {
            buttonUpgrade.interactable = false;
            textButtonTitle.text = LocalizationFacade.GetTextById("Max");
            textPrice.enabled = false;
            textUpgrade.enabled = false;
            imageCoin.enabled = false;
        } else {
            // Shows the next level out of the total count, e.g. index 1 with maximum 3 reads 2/4.
            textUpgrade.text = string.Format ("{0}/{1}", upgradeIndex + 1, maxUpgradeIndex + 1);
            textPrice.text = currentGrade.price.price.ToString ();
        }
    }

    private void UpdateShopGrapics () { }

    private void OnClickButtonUpgrade () {
        bool hasAllTutorialCompleted = UserSaves.instance.GetAbstractStringState ("AllTutorialsCompleted");
        if (hasAllTutorialCompleted) {
            // The confirmation dialog appears only once all tutorials are completed; before that
            // the upgrade is attempted at once.
            var ui = UIFactory.MakeWindow (ID_Window.UIWindowConfirmV3, () => { OnConfirmUpgrade (); });
            ui.GetComponent<UIWindowConfirm> ().textMessage.text = string.Format ("{0} {1}{2}", LocalizationFacade.GetTextById ("Upgrade"), LocalizationFacade.GetTextById (idTextTitle), "?");
        } else {
            OnConfirmUpgrade ();
        }
    }
    private void OnConfirmUpgrade () {
        if (currentGrade.price.EnoughForPurchase) {
            OnSuccessUpgrade ();
        } else {
            if (isOpenShopIfNotMoney) {
                UIMetaGame.instance.gameObject.SetActive(false);
                UIWindowShop.OpenWindowWithMoneyTab (() => {
                    UIMetaGame.instance.gameObject.SetActive(true);
                });
            }
        }
    }

    private void OnSuccessUpgrade () {
        MusicBox.instance.audioSell.Play ();
        // The order matters: the price is taken from the grade before the increment, and after it
        // currentGrade refers to the newly bought grade, whose sprite is then shown; e.g. at level
        // 0 upgrades[0].price is paid and upgrades[1].gradeSpriteObj appears.
        currentGrade.price.TakePaid ();
        UserSaves.instance.ShopUpgrade += 1;
        currentGrade.gradeSpriteObj.SetActive(true);
        UpdateUI ();
    }
}
