/*
 * Drives the in-game HUD. Each frame it mirrors spawn progress into a bar and a slider. It updates
 * the home and wall health bars, the money counter and the wall widgets from events it subscribes
 * to in Start and drops in OnDestroy. Weapon manual-shooting events move gunsControllState from
 * Manual to WaitSwitch, then to Auto once a timed indicator fills. The pause button freezes time,
 * hides this window and opens a pause window whose close callback restores both.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIGamePlay : UIWindow
{
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened HUD.
    /// </summary>
    public static UIGamePlay instance;

    public Image HomeBar_HP;
    public Image WallBar_HP;
    public Image Wall_Icon;
    
    
    public Image SpawnBar;
    public Button pauseButton;
    public Slider sliderSpawn;

    [SerializeField] private Text textMoneyCount;


    public DamageReceiver healHome => Home.instance.damageReceiver;
    public DamageReceiver healWall => Wall.instance.damageReceiver;


    public Sprite spriteAutoMode;
    public Sprite spriteManualMode;
    [SerializeField]private float durationManualShooting = 1f;
    public Button buttonAutoShooting;
    public GunControllState gunsControllState;
    private Image imageButtonSwitchShooting;
    public Image indicatorManualShooting;

    private bool isManualShooting;
    private float timeStartWaitSwitchControllState;
    
     public static event Action OnGamePaused;
     public static event Action OnGameUnPaused;
    
    private bool IsManualShooting
    {
        get => isManualShooting;
        set
        {
            if (isManualShooting != value)
            {
                isManualShooting = value;
            }
        }
    }

    private void Awake()
    {
        instance = this;
        // Assumes the button's target graphic is an Image, otherwise the cast throws. The sprite
        // on that Image shows the current shooting mode.
        imageButtonSwitchShooting = (Image)buttonAutoShooting.targetGraphic;
    }

    protected override void Start()
    {
        base.Start();

        pauseButton.onClick.AddListener(OnClickPause);
        buttonAutoShooting.onClick.AddListener(SwitchAutoShooting);
        UpdateWallBarState();
        UpdateMoneyCounter();
        healHome.OnHpChanged += OnHomeGetHit;
        healWall.OnHpChanged += OnWallGetHit;
        GunBase.OnWeaponBeginManualShooting += OnWeaponBeginManualShooting;
        GunBase.OnWeaponEndingManualShooting += OnWeaponEndingManualShooting;
        UserSaves.instance.OnMoneyChanged += UpdateMoneyCounter;
        UserSaves.instance.OnChangeWallGrade += OnChangeWallGrade;
        GamePlayManager.instance.OnEnterToGame += OnGameStarted;
        
    }

    private void OnDestroy()
    {
        // Unsubscribes through the same singletons, so the Home, Wall, UserSaves and
        // GamePlayManager instances must still be reachable when this object is destroyed.
        healHome.OnHpChanged -= OnHomeGetHit;
        healWall.OnHpChanged -= OnWallGetHit;
        GunBase.OnWeaponBeginManualShooting -= OnWeaponBeginManualShooting;
        GunBase.OnWeaponEndingManualShooting -= OnWeaponEndingManualShooting;
        UserSaves.instance.OnMoneyChanged -= UpdateMoneyCounter;
        UserSaves.instance.OnChangeWallGrade -= OnChangeWallGrade;
        GamePlayManager.instance.OnEnterToGame -= OnGameStarted;
    }

    private void Update()
    {
        SpawnBar.fillAmount = Spawner.instance.ProgressSpawnProgramm;
        sliderSpawn.value = SpawnBar.fillAmount;
        
        if (gunsControllState == GunControllState.WaitSwitch)
        {
            // Example: with durationManualShooting 1 and manual shooting ending at Time.time 10,
            // progress is 0.5 at 10.5 and the switch to Auto happens at 11. Time.time stops while
            // timeScale is 0, so a pause also holds this countdown.
            var progress = (Time.time - timeStartWaitSwitchControllState) / durationManualShooting;
            indicatorManualShooting.fillAmount = progress;
            if (progress >= 1)
            {
                indicatorManualShooting.enabled = false;
                imageButtonSwitchShooting.sprite = spriteAutoMode;
                GunBase.isWeaponControlledManually = false;
                gunsControllState = GunControllState.Auto;
               
            }
        }
    }

    void OnGameStarted()
    {
        UpdateMoneyCounter();
    }

    void UpdateMoneyCounter()
    {
        // Shows GamePlayManager's collected money, including when the UserSaves money event
        // triggers the update.
        textMoneyCount.text = GamePlayManager.instance.CollectedMoney.ToString();
    }
    
    void OnWeaponBeginManualShooting()
    {
        indicatorManualShooting.fillAmount = 0;
        indicatorManualShooting.enabled = true;
        imageButtonSwitchShooting.sprite = spriteManualMode;
        gunsControllState = GunControllState.Manual;
        IsManualShooting = true;

    }

    void OnWeaponEndingManualShooting()
    {

        // Starts the grace period that Update measures from timeStartWaitSwitchControllState.
        // GunBase.isWeaponControlledManually is left unchanged until that period elapses.
        gunsControllState = GunControllState.WaitSwitch;
        IsManualShooting = false;
        timeStartWaitSwitchControllState = Time.time;
        
    }

    private void OnWeaponEndManualShooting()
    {
    }

    void SwitchAutoShooting()
    {
        
    }

    void OnChangeWallGrade(int index)
    {
        UpdateWallBarState();
    }

    void UpdateWallBarState()
    {
        // A negative WallUpgrade, such as -1, hides both the wall icon and the parent object of
        // the wall health bar.
        var enableShow = UserSaves.instance.WallUpgrade >=0;
       
        Wall_Icon.gameObject.SetActive(enableShow);
        WallBar_HP.transform.parent.gameObject.SetActive(enableShow);
    }
    
    void OnHomeGetHit()
    {
        HomeBar_HP.fillAmount = healHome.progress;
    }

    void OnWallGetHit()
    {
        WallBar_HP.fillAmount = healWall.progress;
    }

    void OnClickPause()
    {
        // Setting timeScale to 0 halts scaled time for gameplay. The callback passed to the pause
        // window undoes this, raises OnGameUnPaused and shows the HUD again.
        Time.timeScale = 0;
        gameObject.SetActive(false);
        if (OnGamePaused != null)
        {
            OnGamePaused();
        }

        OpenPauseWindow();
    }

    void OpenPauseWindow()
    {
        UIFactory.MakeWindow(ID_Window.WindowPause, () =>
        {
            if (OnGameUnPaused != null)
            {
                OnGameUnPaused();
            }
            Time.timeScale = 1;
            gameObject.SetActive(true);
        });     
    }



}
