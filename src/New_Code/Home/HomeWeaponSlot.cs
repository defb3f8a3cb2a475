/*
 * Runs one weapon mount on the home screen. It tracks whether the home grade has unlocked the
 * slot, lets the player buy a weapon into it, and sell or move the placed weapon. Every enabled
 * slot joins a shared static list, which the move tool and the static show/hide helpers walk
 * through. Awake reads the lock state and subscribes to save and game events. Start then wires the
 * click listener and rebuilds any weapon the save holds for this slot id. Clicking an empty slot
 * opens the weapon chooser; clicking a filled one opens a sell/move tool window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class HomeWeaponSlot : MonoBehaviour
{
    public ID_SlotWeapon id;
    public ConfigWeaponsList weaponsConfig;
    public Button button;
    public Transform place;
    public ID_Weapon[] weapons;
    private UIChooseWeapon windowChoose;
    /// <summary>
    /// Holds only enabled slots, because OnEnable adds and OnDisable removes; a disabled slot is
    /// skipped by the move search and the static helpers.
    /// </summary>
    public static List<HomeWeaponSlot> allSlots = new List<HomeWeaponSlot>();
    private int indexSelectedButton;
    public GameObject prefabWeaponTools;
    public GameObject instancedWeapon;
    public ID_Weapon instancedWeaponID;
    /// <summary>
    /// Sell refund, set in InstanceWeaponInSlot to the config price times discountCoeff, truncated
    /// toward zero.
    /// </summary>
    public int instancedWeaponPriceDiscounted;
    private const float discountCoeff = .7f;
    private Image buttonImage;
    private Color buttonNormalColor;
    /// <summary>
    /// Set on slots offered as move destinations, so clicking them runs the move listener instead
    /// of opening this slot's own menus; Init clears it again.
    /// </summary>
    private bool ignoreClickButton;
    [HideInInspector]
    public bool isLocked = true;
    public int gradeHomeForUnlock;
    [HideInInspector]
    public bool isContainsWeapon;
    public GameObject window;
    public GameObject windowLattice;
    public SpriteRenderer door;
    public Sprite spriteOpenDoor;
    public GameObject[] additionalObjects;
    public GameObject rectGlow;

    /// <summary>
    /// The button's target graphic must be an Image, or the cast throws; its original colour is
    /// kept so a slot emptied by selling or moving can show it again.
    /// </summary>
    private void Awake()
    {
        buttonImage = (Image)button.targetGraphic;
        buttonNormalColor = buttonImage.color;
        UpdateLockedState(UserSaves.instance.HomeUpgrade);
        UserSaves.instance.OnChangeHomeGrade += OnChangeHomeUpgrade;
        UserSaves.instance.OnChangeWeaponGrade += OnChangeWeaponGrade;
        GamePlayManager.instance.OnGameStarting += OnGameStarting;
        GamePlayManager.instance.OnEnterToMetaGame += OnEnterToMetaGame;
    }

    void OnDestroy()
    {
        UserSaves.instance.OnChangeHomeGrade -= OnChangeHomeUpgrade;
        UserSaves.instance.OnChangeWeaponGrade -= OnChangeWeaponGrade;
        GamePlayManager.instance.OnGameStarting -= OnGameStarting;
        GamePlayManager.instance.OnEnterToMetaGame -= OnEnterToMetaGame;
    }

    void OnEnable()
    {
        allSlots.Add(this);
    }

    void OnDisable()
    {
        allSlots.Remove(this);
    }

    /// <summary>
    /// Init must run before the saved weapon is restored so the slot is clickable; the glow is
    /// refreshed last because it depends on instancedWeapon.
    /// </summary>
    private void Start()
    {
        Init();
        TryInstancePurchasedWeapons();
        UpdateActiveRectGlow();
    }

    private void UpdateActiveRectGlow()
    {
        rectGlow.SetActive(instancedWeapon != null);
    }

    /// <summary>
    /// Each call adds one more listener, which is why the move flow removes all listeners before
    /// calling it again; the click sound plays even when the slot is locked or ignored.
    /// </summary>
    public void Init()
    {
        ignoreClickButton = false;
        button.onClick.AddListener(() =>
        {
            if (!ignoreClickButton && !isLocked)
                OnClick();
            MusicBox.PlaySoundClick();
        });
    }

    /// <summary>
    /// A slot holding a weapon keeps its extra objects and glow during play; only empty slots hide
    /// them.
    /// </summary>
    private void OnGameStarting()
    {
        if (instancedWeapon != null)
            return;
        for (int i = 0; i < additionalObjects.Length; i++) 
            additionalObjects[i].SetActive(false);
        rectGlow.SetActive(false);
    }

    /// <summary>
    /// Recomputes the lock from the current grade but, unlike UpdateLockedState, leaves the button,
    /// lattice and door alone.
    /// </summary>
    private void OnEnterToMetaGame()
    {
        isLocked = UserSaves.instance.HomeUpgrade < gradeHomeForUnlock;
        for (int i = 0; i < additionalObjects.Length; i++) 
            additionalObjects[i].SetActive(!isLocked);
        UpdateActiveRectGlow();
    }

    /// <summary>
    /// Reapplies power and attack distance from the config only when this slot holds the weapon
    /// type whose grade changed.
    /// </summary>
    private void OnChangeWeaponGrade(ID_Weapon changedWeaponId)
    {
        if (isContainsWeapon && instancedWeaponID == changedWeaponId)
        {
            GunBase weapon = instancedWeapon.GetComponent<GunBase>();
            weapon.SetPowerMod(weaponsConfig.DictWeapons[instancedWeaponID].currentPowerMod);
            weapon.DistanceAttack = weaponsConfig.DictWeapons[instancedWeaponID].currentDistance;
        }
    }

    private void TryInstancePurchasedWeapons()
    {
        if (UserSaves.instance.IsSlotContainsInstancedWeapon(id))
        {
            InstanceWeaponInSlot(UserSaves.instance.GetInstancedWeaponForSlot(id));
        }
    }

    /// <summary>
    /// With gradeHomeForUnlock 2 and grade 1, the slot is locked: content and extras hidden,
    /// lattice shown. The door sprite is only swapped on unlock and never set back.
    /// </summary>
    private void UpdateLockedState(int currentHomeGrade)
    {
        isLocked = currentHomeGrade < gradeHomeForUnlock;
        SetActiveContentSlot(!isLocked);
        if (windowLattice != null)
            windowLattice.SetActive(isLocked);
        if (door != null && !isLocked)
            door.sprite = spriteOpenDoor;
        for (int i = 0; i < additionalObjects.Length; i++)
            additionalObjects[i].SetActive(!isLocked);
    }

    private void OnChangeHomeUpgrade(int homeGrade)
    {
        UpdateLockedState(homeGrade);
    }

    /// <summary>
    /// When shown, the glow appears only if a weapon instance exists; when hidden, the glow is
    /// always off.
    /// </summary>
    private void SetActiveContentSlot(bool active)
    {
        button.gameObject.SetActive(active);
        if (active)
            UpdateActiveRectGlow();
        else
            rectGlow.SetActive(false);
    }

    private void OnClick()
    {
        if (isContainsWeapon)
        {
            // Spawns the tool window at the button and shows the discounted sell price; the meta
            // UI and every slot's content are hidden until the window closes, when only unlocked
            // slots come back.
            GameObject iUi = Instantiate(prefabWeaponTools);
            iUi.transform.position = button.transform.position;
            ActiveWeaponSlot ui = iUi.GetComponent<ActiveWeaponSlot>();
            ui.textPrice.text = instancedWeaponPriceDiscounted.ToString();
            UIMetaGame.SetVisableUIMetaGame(false);
            Home.instance.WeaponsSlotsRoot.gameObject.SetActive(true);
            SetActiveWeaponSlots(false);
            ui.buttonClose.onClick.AddListener(() => MusicBox.PlaySoundClick());
            ui.OnCloseWindow += () =>
            {
                UIMetaGame.SetVisableUIMetaGame(true);
                EnableOnlyUnlockedSlots();
            };
            // Selling refunds the discounted price, destroys the weapon, drops it from the save
            // for this slot id and clears the loaded weapon prefabs.
            ui.buttonSell.onClick.AddListener(() => {
                MusicBox.PlaySoundSell();
                isContainsWeapon = false;
                buttonImage.color = buttonNormalColor;
                UserSaves.instance.Money += instancedWeaponPriceDiscounted;
                Destroy(instancedWeapon);
                UserSaves.instance.RemoveInstancedWeapon(instancedWeaponID, id);
                ResourcesLoader.instance.ClearWeaponLoaded();
                rectGlow.SetActive(false);
                instancedWeapon = null;
            });
            ui.buttonToolMove.onClick.AddListener(() =>
            {
                MusicBox.PlaySoundClick();
                iUi.SetActive(false);
                // Candidates accept this weapon type and are empty and unlocked; the current slot
                // is never among them, since it still holds the weapon. With no candidate the
                // window just closes.
                HomeWeaponSlot[] suitableSlots = allSlots.ToArray();
                suitableSlots = suitableSlots.Where(a => a.weapons.Contains(instancedWeaponID) && !a.isContainsWeapon && !a.isLocked).ToArray();
                if (suitableSlots.Length > 0)
                    suitableSlots[0].transform.parent.gameObject.SetActive(true);
                else
                {
                    ui.Close();
                    return;
                }
                // Each candidate is shown, its normal click is suppressed, and it gets an extra
                // move listener. The index copy gives each closure its own value instead of the
                // shared loop variable.
                for(int i = 0;i<suitableSlots.Length;i++)
                {
                    suitableSlots[i].SetActiveContentSlot(true);
                    suitableSlots[i].ignoreClickButton = true;
                    int index = i;
                    suitableSlots[i].button.onClick.AddListener( () =>
                    {
                        // Hands the weapon object, id and sell price to the chosen slot, moves the
                        // weapon to its place and records the move in the save under both slot
                        // ids, then resets this slot to empty.
                        buttonImage.color = buttonNormalColor;
                        isContainsWeapon = false;
                        if(window!=null)
                            window.SetActive(true);
                        
                        suitableSlots[index].ignoreClickButton = false;
                        suitableSlots[index].buttonImage.color = new Color(buttonNormalColor.r, buttonNormalColor.g, buttonNormalColor.b, 0);
                        suitableSlots[index].isContainsWeapon = true;
                        if(suitableSlots[index].window != null)
                            suitableSlots[index].window.SetActive(false);


                        suitableSlots[index].instancedWeapon = instancedWeapon;
                        suitableSlots[index].instancedWeaponID = instancedWeaponID;
                        suitableSlots[index].instancedWeaponPriceDiscounted = instancedWeaponPriceDiscounted;
                        instancedWeapon.transform.position = suitableSlots[index].place.position;

                        UserSaves.instance.ReplaceInstancedWeapon(instancedWeaponID, id, suitableSlots[index].id);

                        suitableSlots[index].rectGlow.SetActive(true);
                        rectGlow.SetActive(false);

                        instancedWeapon = null;


                        // Strips the move listeners from every candidate, the chosen one included;
                        // Init then restores the ordinary click handler and clears
                        // ignoreClickButton.
                        for (int j = 0;j<suitableSlots.Length;j++)
                        {
                            suitableSlots[j].button.onClick.RemoveAllListeners();
                            suitableSlots[j].Init();
                        }

                        EnableOnlyUnlockedSlots();

                        ui.Close();
                        MusicBox.PlaySoundClick();
                    });
                }
            });
        }
        else
        {
            // Pauses the camera and hides the meta UI while the chooser, limited to this slot's
            // weapons, is open; OnCloseWindowChooseWeapon undoes both.
            CameraController.instance.SetPaused(true);
            UIMetaGame.instance.gameObject.SetActive(false);
            GameObject ui = UIFactory.MakeWindow(ID_Window.UIChooseWeapon, OnCloseWindowChooseWeapon);
            windowChoose = ui.GetComponent<UIChooseWeapon>();
            windowChoose.OnSelectWeapon += Window_OnSelectWeapon;
            windowChoose.Init(weapons);
        }
    }

    /// <summary>
    /// Unsubscribes first, so one chooser window places one weapon; the weapon is built before it
    /// is added to the save.
    /// </summary>
    private void Window_OnSelectWeapon(ID_Weapon idWeapon, int priceWeapon)
    {
        windowChoose.OnSelectWeapon -= Window_OnSelectWeapon;
        InstanceWeaponInSlot(idWeapon);
        UserSaves.instance.AddInstancedWeapon(idWeapon, id);
    }

    /// <summary>
    /// The button graphic is hidden with zero alpha while the button stays active, so the slot can
    /// still be clicked to open the tool window.
    /// </summary>
    private void InstanceWeaponInSlot(ID_Weapon idWeapon)
    {
        isContainsWeapon = true;
        if (window != null)
            window.SetActive(false);
        buttonImage.color = new Color(buttonNormalColor.r, buttonNormalColor.g, buttonNormalColor.b,0);
        instancedWeapon = Instantiate(ResourcesLoader.instance.LoadWeaponByType(idWeapon));
        instancedWeaponID = idWeapon;
        // For example, a price of 150 gives a refund of 105, and 99 gives 69, because 69.3 is
        // truncated.
        int normalPrice = weaponsConfig.DictWeapons[idWeapon].price.price;
        instancedWeaponPriceDiscounted = (int) (normalPrice* discountCoeff);
        instancedWeapon.transform.position = place.position;
        instancedWeapon.transform.localRotation = Quaternion.identity;
        GunBase weapon = instancedWeapon.GetComponent<GunBase>();
        weapon.SetPowerMod(weaponsConfig.DictWeapons[idWeapon].currentPowerMod);
        weapon.DistanceAttack = weaponsConfig.DictWeapons[idWeapon].currentDistance;
        rectGlow.SetActive(true);
    }

    private void OnCloseWindowChooseWeapon()
    {
        CameraController.instance.SetPaused(false);
        UIMetaGame.instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only turns content on for unlocked slots; locked ones keep whatever state they already have.
    /// </summary>
    public static void EnableOnlyUnlockedSlots()
    {
        HomeWeaponSlot[] unlockedSlots = allSlots.Where(a => !a.isLocked).ToArray();
        for(int i = 0; i < unlockedSlots.Length; i++)
            unlockedSlots[i].SetActiveContentSlot(true);
    }

    public static void SetActiveWeaponSlots(bool active)
    {
        for (int i = 0; i < allSlots.Count; i++)
            allSlots[i].SetActiveContentSlot(active);
    }
}
