/*
 * Shop window with weapon, spell and money tabs, stored in taps in that order, so index 2 is the
 * money tab. The saved shop upgrade selects which entry of unlockedContentByGradeShop is offered.
 * Both close paths raise the static OnCloseShop after the base close logic. The static openers
 * create the window through UIFactory and preselect the money tab.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class UIWindowShop : UIWindow
{
	public static UIWindowShop instance;
	public SpellSlots slots;
	public Button buttonClose;
	public Button buttonAddMoney;

	public int indexSelectedTap;
	public TapWeapon weaponTap;
	public TapSpells spellsTap;
	public TapMoney moneyTap;
	[HideInInspector]
	public ShopTap[] taps;

	[Tooltip("Указывает на каком улучшении магазина, какие типы оружия/скилов будут доступны, каждый елемент массива соответствует улучшению магазина, каждый елемент под массива соответсвует оружие которое будет доступно для данного улучшения магазина")]
	public AvailableContent[] unlockedContentByGradeShop;

	public static event System.Action OnCloseShop;

	[ContextMenu("testupdate")]
	public void testupdate()
	{
		weaponTap.UpdateUI();
	}

	[Serializable]
	public struct AvailableContent
	{
		public ID_Weapon[] weapons;
		public ID_Spell[] spells;

		/// <summary>
		/// Casts the int to the enum and checks whether weapons contains it. ContainsSpell does the
		/// same for spells.
		/// </summary>
		public bool ContainsWeapon(int type)
		{
			return weapons.Contains((ID_Weapon)type);
		}
		public bool ContainsSpell(int type)
		{
			return spells.Contains((ID_Spell)type);
		}
	}

	public AvailableContent currentUnlockedContent
	{
		get
		{
			return unlockedContentByGradeShop[upgradeShop];
		}
	}

	public int upgradeShop
	{
		get
		{
			return UserSaves.instance.ShopUpgrade;
		}
	}

	private void Awake()
	{
		instance = this;
		taps = new ShopTap[]
		{
			weaponTap,
			spellsTap,
			moneyTap
		};
	}

	protected override void Start()
	{
		base.Start();
		// Applied here rather than in Awake, so a value set right after instantiation, as
		// OpenWindowWithMoneyTab does, takes effect.
		taps[indexSelectedTap].toggleTap.isOn = true;
		for (int i = 0; i < taps.Length; i++)
		{
			taps[i].Init(this);
		}
		buttonClose.onClick.AddListener(() =>
		{
			CallBackHideDestoyWindow();
		});
		buttonAddMoney.onClick.AddListener(() =>
		{
			SelectTab(2);// moneyTap
		});
	}

    protected override void HideAndDestoyWindow()
    {
        base.HideAndDestoyWindow();
        if (OnCloseShop != null)
        {
            OnCloseShop();
        }
    }

    protected override void CallBackHideDestoyWindow()
    {
        base.CallBackHideDestoyWindow();
        if (OnCloseShop != null)
        {
            OnCloseShop();
        }
    }

    public void CloseWindow()
	{
		CallBackHideDestoyWindow();
    }

	internal void SelectTab(int index)
	{
		for (int i = 0; i < taps.Length; i++)
		{
			if (index == i)
			{
				// Only the toggle at index is switched on. The others are not changed here.
				taps[i].toggleTap.isOn = index == i;
			}
		}
	}

    public static void OpenWindowWithMoneyTab()
    {
        GameObject windowObj = UIFactory.MakeWindow(ID_Window.UIWindowShop);
        UIWindowShop windowShop = windowObj.GetComponent<UIWindowShop>();
        // Set after Instantiate has run Awake but before Start, which reads it to switch on the
        // tab toggle.
        windowShop.indexSelectedTap = 2;
    }

    public static void OpenWindowWithMoneyTab(Action callBack)
	{
		GameObject windowObj = UIFactory.MakeWindow(ID_Window.UIWindowShop, callBack);
		UIWindowShop windowShop = windowObj.GetComponent<UIWindowShop>();
		windowShop.indexSelectedTap = 2;
	}

	public void SetInteractibleUI(bool active)
	{
        this.buttonClose.interactable = active;
        // alternativeButtonClose comes from the base window and may be null.
        if (alternativeButtonClose != null)
            this.alternativeButtonClose.interactable = active;
        for (int i = 0; i < taps.Length; i++)
		{
			this.taps[i].toggleTap.interactable = active;
			// Locks both the tab's toggle and the tab's own controls.
			this.taps[i].SetInteractibleUI(active);
		}
	}
}
