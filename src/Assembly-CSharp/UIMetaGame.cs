/*
 * Drives the meta-game menu. Start wires its buttons to handlers that play a click sound, hide
 * this panel and then either open a window through UIFactory, whose close callback shows the panel
 * again, or load another screen. The play button stays enabled only while UserSaves reports at
 * least one instanced weapon, and it is refreshed on the OnInstanceWeapon event until OnDestroy
 * unsubscribes. The casino button goes through a setter that forces it off for the first three
 * levels of season 0. SetVisableUIMetaGame shows or hides this panel together with several other
 * menu singletons.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Order -10 makes this Awake run before scripts at the default order, so instance is already set
/// when they read it in their own Awake or Start.
/// </summary>
[DefaultExecutionOrder(-10)]
public class UIMetaGame : MonoBehaviour
{
	public static UIMetaGame instance;

	public Button buttonSetting;
	public Button buttonPlay;
	public Button buttonMap;
	public Button buttonShop;
	public Button buttonAddResurrection;
	public Button buttonAddCoins;
	public Button buttonToCasino;
    public Button buttonToLeaderBoard;

    private void Awake()
	{
		instance = this;
	}

    public bool buttonToCasinoInteractible
    {
        set
        {
            // Example: season 0 with level index 1 keeps the button off even when true is
            // assigned, while season 0 level 3, or any other season, uses the assigned value.
            if (UserSaves.instance.IndexSelectedSeason == 0)
            {
                int levelIndex = UserSaves.instance.IndexSelectedLevel;
                if (levelIndex == 0 || levelIndex == 1 || levelIndex == 2)
                {
                    buttonToCasino.interactable = false;
                }
                else
                {
                    buttonToCasino.interactable = value;
                }
            }
            else
            {
                buttonToCasino.interactable = value;
            }
        }
        get
        {
            return buttonToCasino.interactable;
        }
    }
    private void Start()
	{
        this.buttonToCasinoInteractible = true;
		ReInitButtonPlay();
		buttonToCasino.onClick.AddListener(OnClickToCasino);
		buttonSetting.onClick.AddListener(OnClickButtonSetting);
		buttonMap.onClick.AddListener(OnClickButtonMap);
		buttonShop.onClick.AddListener(OnClickButtonShop);
		buttonAddResurrection.onClick.AddListener(() =>
		{
            MusicBox.PlaySoundClick();
			gameObject.SetActive(false);
			UIFactory.MakeWindow(ID_Window.UIWindowBuyResurrection, () =>
			{
				gameObject.SetActive(true);
			});
		});
		buttonAddCoins.onClick.AddListener(() =>
		{
            MusicBox.PlaySoundClick();
            gameObject.SetActive(false);
			GameObject windowObj = UIFactory.MakeWindow(ID_Window.UIWindowShop, () =>
			{
				gameObject.SetActive(true);
			});
			UIWindowShop windowShop = windowObj.GetComponent<UIWindowShop>();
			windowShop.indexSelectedTap = 2;// открыть магазин на вкладке монетки
		});
        this.buttonToLeaderBoard.onClick.AddListener(() =>
        {
            GPS_LeaderBoard.ShowUI();
        });
		UserSaves.instance.OnInstanceWeapon += OnInstanceWeaponInHome;
		UpdateUI();
	}

	private void OnDestroy()
	{
		UserSaves.instance.OnInstanceWeapon -= OnInstanceWeaponInHome;
	}

	public void ReInitButtonPlay()
	{
		// Clearing first keeps repeated calls from stacking listeners, so one click calls
		// OnClickButtonPlay once.
		buttonPlay.onClick.RemoveAllListeners();
		buttonPlay.onClick.AddListener(OnClickButtonPlay);
	}

	void OnClickToCasino()
	{
        MusicBox.PlaySoundClick();
        gameObject.SetActive(false);
        GeneralManager.LoadCasino();
        GPS_CloudSaver.PushGameDataToCloud();
    }

	void OnClickButtonSetting()
	{
        MusicBox.PlaySoundClick();
        gameObject.SetActive(false);
		// Pauses the camera while settings are open; the close callback unpauses it before showing
		// the panel again.
		CameraController.instance.SetPaused(true);
        UIFactory.MakeWindow(ID_Window.WindowSetting, () =>
		{
            CameraController.instance.SetPaused(false);
            gameObject.SetActive(true);
        });
	}

	void OnInstanceWeaponInHome()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
        // The leaderboard is clickable only for a signed-in social user, and this is read only
        // when UpdateUI runs, from Start or the weapon event.
        buttonToLeaderBoard.interactable = UnityEngine.Social.localUser.authenticated;
		buttonPlay.interactable = UserSaves.instance.CountInstancedWeapon > 0;
	}

	/// <summary>
	/// Both change handlers reassign true so that the setter re-checks the season 0 level rule.
	/// </summary>
	void OnChangeSelectedSeason(int indexSeason)
	{
        buttonToCasinoInteractible = true;
    }

	void OnChangeSelectedLevel(int indexLevel)
	{
        buttonToCasinoInteractible = true;
    }

    void OnClickButtonShop()
	{
        MusicBox.PlaySoundClick();
        CameraController.instance.SetPaused(true);
		gameObject.SetActive(false);
		UIFactory.MakeWindow(ID_Window.UIWindowShop, OnCoseWindowShop);
	}

	void OnClickButtonMap()
	{
        MusicBox.PlaySoundClick();
        gameObject.SetActive(false);
        GeneralManager.LoadLevelsMap();
    }

	void OnCoseWindowSetting()
	{
		gameObject.SetActive(true);
	}

	public void OnClickButtonPlay()
	{
        MusicBox.PlaySoundClick();
        GamePlayManager.instance.ToGamePlayState();
        GPS_CloudSaver.PushGameDataToCloud();
    }

    void OnCoseWindowShop()
    {
        CameraController.instance.SetPaused(false);
        gameObject.SetActive(true);
    }

    public static void SetVisableUIMetaGame(bool active)
	{
		// Each listed instance must already be assigned, or the call throws.
		instance.gameObject.SetActive(active);
		UIWall.instance.gameObject.SetActive(active);
		UIHome.instance.gameObject.SetActive(active);
		Shop.instance.SetVisableUIMetaGame(active);
		FactoryUI.instance.SetVisableUIMetaGame(active);
    }
}
