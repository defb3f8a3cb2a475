/*
 * Drives the wall upgrade button from the saved WallUpgrade index, where -1 means no wall has been
 * bought yet and any other value indexes grades. Start applies the current grade's hp and damage
 * to Wall when a wall exists, and UpdateUI picks the open, max or upgrade layout and runs again
 * when the language changes. Confirming an upgrade charges either the opening price or the grade
 * price, then upgrades the wall and applies its stats; if coins are short, it opens the shop money
 * tab instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWall : MonoBehaviour {

	public static UIWall instance;

	public Button buttonUpgrade;
	public Text textUpgrade;
	public Text textPrice;
	public Text textButtonTitle;
	public Image imageCoin;

	private const string idTextTitle = "fence";

	[Tooltip("Цена покупки первого забора")]
	public PriceInCoins priceOpen;
	public GradeWall[] grades;

	public GradeWall currentGrade {
		get {
			// While WallUpgrade is -1 this would index grades with -1 and throw, so callers check
			// for -1 first.
			return grades [UserSaves.instance.WallUpgrade];
		}
	}

	void Awake () {
		instance = this;
		LocalizationFacade.OnLanguageChanged += UpdateUI;
	}

	void OnDestroy () {
		LocalizationFacade.OnLanguageChanged -= UpdateUI;
	}
	void Start () {
		UpdateUI ();
		if (UserSaves.instance.WallUpgrade != -1) Wall.instance.SetParametrsOfWall(currentGrade.hp, currentGrade.damage);
		buttonUpgrade.onClick.AddListener(OnClickButtonUpgrade);
	}

	void UpdateUI () {
		int indexCurrentUpgrade = UserSaves.instance.WallUpgrade;
        textUpgrade.enabled = !(indexCurrentUpgrade == -1);
        if (indexCurrentUpgrade == -1) {
			textButtonTitle.text = LocalizationFacade.GetTextById("Open");
			textPrice.text = priceOpen.price.ToString();
		} else if (indexCurrentUpgrade == UserSave.maxIndexWallUpgrade) {
			buttonUpgrade.interactable = false;
			textButtonTitle.text = LocalizationFacade.GetTextById("Max");
            textPrice.enabled = false;
            textUpgrade.enabled = false;
            imageCoin.enabled = false;
        } else {
			textButtonTitle.text = LocalizationFacade.GetTextById("Upgrade");
			// For example, index 0 with countWallGrades of 5 shows "1/5".
			textUpgrade.text = string.Format("{0}/{1}", indexCurrentUpgrade + 1, GameConfig.countWallGrades);
			textPrice.text = currentGrade.price.price.ToString ();
		}
	}
	void OnClickButtonUpgrade () {
		// Before all tutorials are completed, the upgrade runs at once without a confirmation
		// window.
		if (UserSaves.instance.GetAbstractStringState("AllTutorialsCompleted")) {
			GameObject go = UIFactory.MakeWindow(ID_Window.UIWindowConfirmV3, ()=>{OnConfirmUpgrade();});
			UIWindowConfirm windowConfirm = go.GetComponent<UIWindowConfirm>();
			windowConfirm.textMessage.text = string.Format("{0} {1}{2}", LocalizationFacade.GetTextById("Upgrade"), LocalizationFacade.GetTextById(idTextTitle), "?");
		} else {
			OnConfirmUpgrade();
		}
	}
	
	void OnConfirmUpgrade () {
		// Index -1 means the wall is not open yet, so the opening price is used instead of a grade
		// price.
		PriceBase price = UserSaves.instance.WallUpgrade == -1 ? priceOpen : currentGrade.price;
		if (price.EnoughForPurchase){
			MusicBox.instance.audioSell.Play();
			price.TakePaid();
            Wall.instance.UpGradeWall ();
			Wall.instance.SetParametrsOfWall(currentGrade.hp, currentGrade.damage);
			UpdateUI ();
		} else {
			UIMetaGame.instance.gameObject.SetActive(false);
			// The meta game UI is hidden while the shop is open and is shown again through the
			// shop's callback.
			UIWindowShop.OpenWindowWithMoneyTab(() => {
				UIMetaGame.instance.gameObject.SetActive(true);
            });
		}
	}
}
