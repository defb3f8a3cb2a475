/*
 * Drives the home upgrade panel: it shows the current grade's HP and damage as bars scaled against
 * the highest values across all grades, plus either the next level and its price or a max-level
 * state. Clicking upgrade asks for confirmation only once all tutorials are done. Confirming
 * either pays and raises the saved level, or, when funds are short, hides the meta-game UI and
 * opens the shop's money tab. After every confirm attempt the home and this panel are refreshed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIHome : MonoBehaviour
{
	public static UIHome instance;

	public Button buttonUpgrade;
	public Text textUpgrade;
	public Text textPrice;
	public Text textButtonTitle;
	public Image imageCoin;
	public Image imageBarHP;
	public Image imageBarDamage;
	public Image imageBarDamageBG;
	public Image imageDamageIcon;
	public Transform otherUIRoot;
	const string idTextTitle = "house";
	private float maxHP;
	private float maxDamage;

	void Awake()
	{
		instance = this;
		// The maxima over all grades are the denominators for the bar fills, so the strongest
		// grade fills a bar completely; Home.instance must already be set when this runs.
		maxHP = Home.instance.grades.Max((a) => { return a.hp; });
		maxDamage = Home.instance.grades.Max((a) => { return a.damage; });
	}

	void Start()
	{
		UpdateUI();
		buttonUpgrade.onClick.AddListener(OnClickUpgrade);

	}

	private void UpdateUI()
	{
		int level = UserSaves.instance.HomeUpgrade;
		if (level == UserSave.maxIndexHomeUpgrade)
		{
			buttonUpgrade.interactable = false;
			textButtonTitle.text = LocalizationFacade.GetTextById("Max");
			textPrice.enabled = false;
			textUpgrade.enabled = false;
			imageCoin.enabled = false;
		}
		else
		{
			// Shows the next level one-based against the grade count, e.g. saved level 2 reads
			// "3/" followed by countHomeGrades.
			textUpgrade.text = string.Format("{0}/{1}", level + 1, GameConfig.countHomeGrades);
			textPrice.text = Home.instance.currentGrade.price.price.ToString();
		}
		// Grades without damage hide the damage bar, its background and its icon together.
		imageBarDamage.enabled = Home.instance.currentGrade.damage > 0;
		imageBarDamageBG.enabled = imageBarDamage.enabled;
		imageDamageIcon.enabled = imageBarDamage.enabled;

		imageBarDamage.fillAmount = Home.instance.currentGrade.damage / maxDamage;
		imageBarHP.fillAmount = Home.instance.currentGrade.hp / maxHP;

	}

	void OnClickUpgrade()
	{
		// Before all tutorials are completed the confirm window is skipped, so a click upgrades
		// immediately.
		if (UserSaves.instance.GetAbstractStringState("AllTutorialsCompleted"))
		{
			var obj = UIFactory.MakeWindow(ID_Window.UIWindowConfirmV3, () => { OnConfirmUpgrade(); });
			var conf = obj.GetComponent<UIWindowConfirm>();
			conf.textMessage.text = string.Format("{0} {1}{2}",
			                                      LocalizationFacade.GetTextById("Upgrade"),
			                                      LocalizationFacade.GetTextById(idTextTitle),
			                                      "?");
		}
		else
		{
			OnConfirmUpgrade();
		}
	}

	void OnConfirmUpgrade()
	{
		if (Home.instance.currentGrade.price.EnoughForPurchase)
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
		// Runs on both branches, after paying or after opening the shop.
		Home.instance.UpdateHome();
		UpdateUI();
	}

	void OnSuccessUpgrade()
	{
		MusicBox.instance.audioSell.Play();
		// The price is read from the current grade before HomeUpgrade is incremented.
		Home.instance.currentGrade.price.TakePaid();
		UserSaves.instance.HomeUpgrade++;
	}
}
