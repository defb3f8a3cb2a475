/*
 * Shows one spell slot in the UI and switches its images, color and button through the State
 * setter, while the count text is read from UserSaves for the slot's spell type. While enabled it
 * listens for spell count changes and refreshes only when the changed spell is its own. Clicking a
 * locked slot opens a confirmation window whose confirm step either pays the unlock price and
 * raises OnUnlokedSlot or switches the shop to another tab. Dropping a spell onto a slot that is
 * not locked forwards that spell's id to onReceivedDropSpell listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpellSlot : MonoBehaviour {
	private SpellSlotState state;
	public Sprite spriteLock;
	public PriceInCoins priceUnlock;
	public ID_Spell type;

	public Text textCount;
	public Image imageIcon;
	public Image imageBGIcon;
	public Image imageLock;
	public Image imagePlus;
	public Button button;

	public Color colorLocked;
	public string idTranslatableText = "Do you wish open slot";
	
	public event Action<ID_Spell> onReceivedDropSpell;
    public event Action OnUnlokedSlot;

	/// <summary>
	/// Invisable only deactivates the GameObject and leaves every other element as it was. Of the
	/// visible states, only Locked keeps the button interactable, so the click handler in Start can
	/// act only on locked slots.
	/// </summary>
	public SpellSlotState State {
		get{
			return state;
		}
		set {
			state = value;
			switch (value) {
			case SpellSlotState.Locked:
				imagePlus.enabled = true;
                gameObject.SetActive(true);
                imageLock.enabled = true;
				imageIcon.enabled = false;
				textCount.enabled = false;
				imageBGIcon.color = colorLocked;
                button.interactable = true;
				break;
			case SpellSlotState.Empty:
				imagePlus.enabled = false;
				gameObject.SetActive(true);
				imageLock.enabled = false;
				imageIcon.enabled = false;
				textCount.enabled = false;
				imageBGIcon.color = Color.white;
                button.interactable = false;
				break;
			case SpellSlotState.Filled:
				imagePlus.enabled = false;
				gameObject.SetActive(true);
				imageLock.enabled = false;
				imageIcon.enabled = true;
				textCount.enabled = true;
				imageBGIcon.color = Color.white;
                button.interactable = false;
				break;
			case SpellSlotState.Invisable:
				gameObject.SetActive(false);
				break;
			default:
				break;
			}
		}
	}

	void OnEnable() {
		UserSaves.instance.OnChangeCountSpells += OnChangeCountSpells;
	}
	/// <summary>
	/// Deactivating the slot (for example through Invisable) runs this and unsubscribes, so a
	/// hidden slot gets no count updates until it is enabled again.
	/// </summary>
	private void OnDisable() {
		UserSaves.instance.OnChangeCountSpells -= OnChangeCountSpells;
	}
	void Start() {
		button.onClick.AddListener(()=>{
			if (State == SpellSlotState.Locked) {
				// Confirming in the window calls OnConfirmBuySlot. Each text field is filled only
				// when the window provides it.
				UIWindowConfirm windowConfirm = UIFactory.MakeWindow<UIWindowConfirm>(ID_Window.UIWindowConfirmV2, OnConfirmBuySlot);
				if (windowConfirm.textMessage != null) {
					windowConfirm.textMessage.text = LocalizationFacade.GetTextById(idTranslatableText);
				}
				if (windowConfirm.textInButton != null) {
					windowConfirm.textInButton.text = priceUnlock.price.ToString();
				}
				windowConfirm.OnClickNot += WindowConfirm_OnClickNot;
			}
		});
		UpdateUI();
	}

	void WindowConfirm_OnClickNot () {
	}

	/// <summary>
	/// State is not changed here, so the slot stays Locked unless an OnUnlokedSlot handler or
	/// another caller sets it. If coins fall short, the shop is switched to the tab at index 2
	/// instead.
	/// </summary>
	void OnConfirmBuySlot () {
		if (priceUnlock.EnoughForPurchase) {
			priceUnlock.TakePaid();
			if (OnUnlokedSlot != null) {
				OnUnlokedSlot.Invoke();
			}
			if (MusicBox.instance != null) {
				MusicBox.instance.audioSell.Play();
			}
		} else {
			UIWindowShop.instance.SelectTab(2);
		}
	}
	void OnChangeCountSpells(ID_Spell id, int count) {
		if (type == id) {
			UpdateUI();
		}
	}
	/// <summary>
	/// The index is cast directly to ID_Spell, so it must be the enum's underlying value. The local
	/// type hides the field: the event receives the dropped spell, while UpdateUI still shows the
	/// count for the slot's own type.
	/// </summary>
	public void OnDropSpellIntoSlot (int indexTypeSpell) {
		if (State == SpellSlotState.Locked) {
			return;
		}
		ID_Spell type = (ID_Spell)indexTypeSpell;
		if (onReceivedDropSpell != null) {
			onReceivedDropSpell(type);
		}
		UpdateUI();
	}
	void UpdateUI () {
		textCount.text = UserSaves.instance.GetCountSpells (type).ToString ();
	}

	public enum SpellSlotState {
		Locked,
		Empty,
		Filled,
		Invisable,
	}
}
