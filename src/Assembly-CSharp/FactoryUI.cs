/*
 * Runs the factory screen: it buys priced factory grades, buys bottle boxes one at a time, spreads
 * the stored bottles across the boxes and sells all bottles with a car animation. Progress is kept
 * in UserSaves, whose FactoryUpgrade indexes upgrades and whose CountBoxes indexes the next box in
 * boxes. When money is short, a purchase hides the meta-game UI and opens the shop on its money
 * tab. The box view is redrawn on each bottle-count change while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Puts this script's Awake, OnEnable and Start ahead of scripts that use the default order, so
/// instance is set early.
/// </summary>
[DefaultExecutionOrder(-10)]
public class FactoryUI : MonoBehaviour
{ 
    public static FactoryUI instance;

    public FactoryGrade[] upgrades;

    public Button buttonUpgrade;
    public Text textUpgrade;
    public Text textPrice;
    public Text textButtonTitle;
    public Image imageCoin;

    public BoxOfAlcohol[] boxes;

    public Button buttonBuyBox;
    public Button buttonSellBottels;
    public Text priceSell;

    public Color colorForNewBox;

    public Animator prefabCar;
    public Animator CarAnim;

    public float deleyCarIn;
    public float deleyCarPot;

    /// <summary>
    /// True while a sale coroutine runs, so a second sale cannot start before the first one ends.
    /// </summary>
    bool isWaitingSell;

    /// <summary>
    /// Grade at the saved upgrade index. After FactoryUpgrade is incremented it points at the next
    /// grade, and that grade's price is then shown as the cost of the following upgrade.
    /// </summary>
    public FactoryGrade currentGrade
    {
        get
        {
            return upgrades[UserSaves.instance.FactoryUpgrade];
        }
    }

    public Text textPriceOfBox;

    public AudioSource soundSellBottels;

    const string idTextTitle = "Factory";

    public void SetVisableUIMetaGame(bool active)
    {

    }

    void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // The car is created on each enable and destroyed in OnDisable, so CarAnim exists only
        // while the screen is active.
        CarAnim = Instantiate(prefabCar);
        UserSaves.instance.OnChangeCountBottels += UpdateBottelsInBoxes;
    }

    private void OnDisable()
    {
        if (CarAnim != null)
            Destroy(CarAnim.gameObject);
        UserSaves.instance.OnChangeCountBottels -= UpdateBottelsInBoxes;
    }

    void Start()
    {
        for (int j = 0; j < upgrades.Length; j++)
        {
            upgrades[j].gradeSpriteObj.SetActive(j <= UserSaves.instance.FactoryUpgrade);
        }

        UpdateUI();
        buttonUpgrade.onClick.AddListener(OnClickButtonUpgrade);

        UpdateButtonBuyBox();
        buttonBuyBox.onClick.AddListener(() =>
        {
            // CountBoxes is both the number of bought boxes and the index of the next box. Once it
            // reaches boxes.Length there is nothing left to buy.
            if (UserSaves.instance.CountBoxes < boxes.Length)
            {
                if (boxes[UserSaves.instance.CountBoxes].price.EnoughForPurchase)
                {
                    MusicBox.instance.audioSell.Play();
                    // Pays, reveals the box, then increments the count so that UpdateButtonBuyBox
                    // moves to the following box.
                    boxes[UserSaves.instance.CountBoxes].price.TakePaid();
                    boxes[UserSaves.instance.CountBoxes].gameObject.SetActive(true);
                    UserSaves.instance.CountBoxes++;
                    UpdateButtonBuyBox();
                }
                else
                {
                    // Hides the meta-game UI while the shop is open. The shop's completion
                    // callback shows it again.
                    UIMetaGame.instance.gameObject.SetActive(false);
                    UIWindowShop.OpenWindowWithMoneyTab(() =>
                    {
                        UIMetaGame.instance.gameObject.SetActive(true);
                    });
                }
            }
        });
        buttonSellBottels.onClick.AddListener(() =>
        {
            if (!isWaitingSell && UserSaves.instance.CountBottels > 0)
                StartCoroutine(ProgrammSellBottels());
        });
        UpdateBottelsInBoxes();
    }

    internal void RestoreButtonUpgade()
    {
        buttonUpgrade.onClick.AddListener(OnClickButtonUpgrade);
    }

    void OnClickButtonUpgrade()
    {

        // Once all tutorials are done, the upgrade asks for confirmation first. Before that it
        // runs at once.
        if (UserSaves.instance.GetAbstractStringState("AllTutorialsCompleted"))
        {
            GameObject windowObj = UIFactory.MakeWindow(ID_Window.UIWindowConfirmV3, () =>
            {
                OnConfirmUpgrade();
            });
            UIWindowConfirm confirmWindow = windowObj.GetComponent<UIWindowConfirm>();
            confirmWindow.textMessage.text = $"{LocalizationFacade.GetTextById("Speed up")} {LocalizationFacade.GetTextById(idTextTitle)}?";

        }
        else
        {
            OnConfirmUpgrade();
        }
    }

    void OnConfirmUpgrade()
    {
        if (currentGrade.price.EnoughForPurchase)
        {
            OnSuccessUpgrade();
        }
        else
        {
            UIMetaGame.instance.gameObject.SetActive(false);
            UIWindowShop.OpenWindowWithMoneyTab(() =>
            {
                UIMetaGame.instance.gameObject.SetActive(true);
            });

        }
    }

    void OnSuccessUpgrade()
    {
        MusicBox.instance.audioSell.Play();
        // Charges the current grade's price before the increment. Reversing these steps would
        // charge the next grade's price.
        currentGrade.price.TakePaid();
        UserSaves.instance.FactoryUpgrade++;
        currentGrade.gradeSpriteObj.SetActive(true);
        UpdateUI();
    }

    /// <summary>
    /// Same steps as OnSuccessUpgrade but with no sound and no shop fallback. With too little money
    /// it does nothing.
    /// </summary>
    public void OnClickButtonUpgradeForTutorial()
    {
        if (currentGrade.price.EnoughForPurchase)
        {
            currentGrade.price.TakePaid();
            UserSaves.instance.FactoryUpgrade++;
            currentGrade.gradeSpriteObj.SetActive(true);
            UpdateUI();
        }
    }

    void UpdateBottelsInBoxes()
    {
        // Fills the boxes in order, each up to GameConfig.AmountOfBox. For example, with a
        // capacity of 10 and 25 bottles the boxes show 10, 10, 5 and then 0.
        int remainingBottels = UserSaves.instance.CountBottels;
        for (int j = 0; j < boxes.Length; j++)
        {
            // Keeps the bought boxes visible, and also the box at index CountBoxes that is offered
            // for sale.
            boxes[j].gameObject.SetActive(j <= UserSaves.instance.CountBoxes);
            int countForUI = Mathf.Clamp(remainingBottels, 0, GameConfig.AmountOfBox);
            boxes[j].SetCountBottels(countForUI);
            remainingBottels -= countForUI;
        }
        priceSell.text = (UserSaves.instance.CountBottels * GameConfig.priceOneBottel).ToString();
    }

    void UpdateUI()
    {
        int i = UserSaves.instance.FactoryUpgrade;
        // At the last grade the button is disabled and the price, counter and coin are hidden.
        // Otherwise it shows the next grade number, e.g. upgrade 2 gives "3/" plus the grade
        // count.
        if(i == UserSave.maxIndexFactoryUpgrade)
        {
            buttonUpgrade.interactable = false;
            textButtonTitle.text = LocalizationFacade.GetTextById("Max");
            textPrice.enabled = false;
            textUpgrade.enabled = false;
            imageCoin.enabled = false;
        }
        else
        {
            textUpgrade.text = $"{i + 1}/{GameConfig.countFactoryGrades}";
            textPrice.text = currentGrade.price.price.ToString();
        }       
    }

    void UpdateButtonBuyBox()
    {
        for (int j = 0; j < boxes.Length; j++)
        {
            boxes[j].SetColorForSprites(Color.white);
        }

        if (UserSaves.instance.CountBoxes < boxes.Length)
        {
            textPriceOfBox.text = boxes[UserSaves.instance.CountBoxes].price.price.ToString();
            buttonBuyBox.transform.position = boxes[UserSaves.instance.CountBoxes].placeButtonBuy.position;
            boxes[UserSaves.instance.CountBoxes].SetColorForSprites(colorForNewBox);
            boxes[UserSaves.instance.CountBoxes].gameObject.SetActive(true);
        }
        else
        {
            buttonBuyBox.gameObject.SetActive(false);
        }
    }

    void UpdateShopGrapics()
    {

    }

    IEnumerator ProgrammSellBottels()
    {
        if (soundSellBottels != null)
            soundSellBottels.Play();

        isWaitingSell = true;
        CarAnim.SetTrigger("GO");
        yield return new WaitForSeconds(deleyCarIn);
        // The amount is read after the deleyCarIn wait, so bottles added during that wait are also
        // paid for and cleared.
        int earnedMoney = UserSaves.instance.CountBottels * GameConfig.priceOneBottel;
        UserSaves.instance.Money += earnedMoney;

        UserSaves.instance.MoneyEarnedByFactory += earnedMoney;

        UserSaves.instance.CountBottels = 0;
        UpdateBottelsInBoxes();

        
        // isWaitingSell stays true for deleyCarPot more seconds after the payout.
        yield return new WaitForSeconds(deleyCarPot);
        isWaitingSell = false;
    }
}
