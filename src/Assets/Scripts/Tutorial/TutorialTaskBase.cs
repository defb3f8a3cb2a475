/*
 * Base for tutorial steps. It can align the step's x position with the camera and disable the
 * known UI buttons for the step's lifetime. It also provides the finish path that raises
 * OnCallBack and then destroys the object.
 */
using System;
using UnityEngine;

public abstract class TutorialTaskBase : MonoBehaviour {

	public event Action OnCallBack;
	public bool moveToShopPos;
	public bool useDisableAllButtons;

	/// <summary>
	/// The callback runs before Destroy, so listeners see the task still present; OnDestroy
	/// follows, when Unity actually destroys the object.
	/// </summary>
	protected virtual void CallBackAndDestroy()
{
	if (OnCallBack != null)
		OnCallBack.Invoke();
	Destroy(gameObject);
}

	protected virtual void Start()
	{
		if (moveToShopPos)
		{
			var pos = transform.position;
			// Only x follows the camera; y and z keep their values.
			pos.x = CameraController.instance.cameraPosition.x;
			transform.position = pos;
		}

		if (useDisableAllButtons)
		{
			SetInteractableButtons(false);
		}
	}

	protected virtual void OnDestroy()
	{
		if (useDisableAllButtons)
		{
			// Sets the buttons back to interactable rather than to whatever state they had before
			// the step.
			SetInteractableButtons(true);
		}
	}

	protected virtual void Update()
	{

	}

	/// <summary>
	/// Each group is touched only if its owner's instance exists. The Shop, FactoryUI, UIWall and
	/// UIHome buttons sit inside the UIMetaGame check, so they change only when UIMetaGame exists.
	/// </summary>
	protected void SetInteractableButtons(bool state)
	{
		if (UIMetaGame.instance != null)
		{
			UIMetaGame.instance.buttonToCasinoInteractible = state;
			UIMetaGame.instance.buttonSetting.interactable = state;
			UIMetaGame.instance.buttonPlay.interactable = state;
			UIMetaGame.instance.buttonMap.interactable = state;
			UIMetaGame.instance.buttonShop.interactable = state;
			UIMetaGame.instance.buttonAddCoins.interactable = state;
			UIMetaGame.instance.buttonAddResurrection.interactable = state;

			Shop.instance.buttonShop.interactable = state;

			FactoryUI.instance.buttonBuyBox.interactable = state;
			FactoryUI.instance.buttonSellBottels.interactable = state;
			FactoryUI.instance.buttonUpgrade.interactable = state;

			UIWall.instance.buttonUpgrade.interactable = state;

			UIHome.instance.buttonUpgrade.interactable = state;
			Shop.instance.buttonUpgrade.interactable = state;
		}

		if (Home.instance != null)
		{
			Home.instance.secondWeaponSlot.button.interactable = state;
			Home.instance.firstWeaponSlot.button.interactable = state;
		}

		if (UIWindowCasino.instance != null)
		{
			UIWindowCasino.instance.SetInteractibleButtons(state);
		}
	}
}
