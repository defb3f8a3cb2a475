/*
 * Runs the switch between the meta game (shop, factory, home and wall UI) and battle, and decides
 * victory or defeat. ToGamePlayState is a coroutine: a camera transition, removal of the meta UI,
 * example zombies, the spawner start, the gameplay UI, and at the end OnEnterToGame, which guns
 * use to unpause. Victory needs both a zombie count of zero and a finished spawner, and each is
 * tracked by its own event handler. Home death freezes time and shows a resurrection window.
 * Static helpers define the home line that guns use for virtual range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The earlier execution order lets Awake assign instance before default-order scripts look it up.
/// </summary>
[DefaultExecutionOrder(-1)]
public class GamePlayManager : MonoBehaviour
{

    const string idQuitQuestion = "QuitQuestion";
    /// <summary>
    /// Ends of the home line used by Get_X_Pos_on_Line_OF_Home and the gizmos.
    /// </summary>
    readonly static Vector2 upEdgePoint = new Vector2(2.91f, 1.1f);
    readonly static Vector2 bottomEdgePoint = new Vector2(9.49f, -4.56f);

    public UIGamePlay prefabUIGamePlay;
    public UIMetaGame prefabUIMetaGame;
    public GameObject prefabFactory;
    public GameObject prefabShop;
    public GameObject prefabUIHome;
    public GameObject prefabUIWall;
    public GameObject prefab_FX_GO;

    public event Action OnGameStarting;
    public event Action OnGameEnded;
    public event Action OnEnterToMetaGame;
    public event Action OnEnterToGame;

    /// <summary>
    /// Victory needs both: no zombies left and the spawner finished.
    /// </summary>
    int countZombiesInScene;
    bool isSpawnerCompleteWork;

    int startCountMoney;
    /// <summary>
    /// Static count of wins in a row, reset on defeat; the fifth win can trigger the rate window
    /// once.
    /// </summary>
    static int countConsecutiveSuccessedGame = 0;

    UIGamePlay instanceUIGamePlay;
    UIMetaGame instanceUIMetaGame;
    GameObject instanceFactory;
    GameObject instanceShop;
    GameObject instanceUIWall;
    GameObject instanceHome;

    /// <summary>
    /// Money gained since the battle began, e.g. 120 at start and 200 now gives 80; spending can
    /// make it negative.
    /// </summary>
    public int CollectedMoney { get => UserSaves.instance.Money - startCountMoney; }

    bool m_IsMetaGame = true;
    public bool IsMetaGame { get => m_IsMetaGame; private set => m_IsMetaGame = value; }

    bool m_IsStartingGame;
    public bool IsStartingGame { get => m_IsStartingGame; private set => m_IsStartingGame = value; }

    public static GamePlayManager instance;
    void Awake() // -----Awake-----
    {
        instance = this;
        CreateMetaGameUI();

        // On first launch the stored time is 0, so it is set to now; TryShowDiscountOffer then
        // sees about 0 hours and shows nothing.
        if (UserSaves.instance.TimePointAnyPurchase == 0) { UserSaves.instance.TimePointAnyPurchase = DateTime.Now.ToFileTime(); }
        TryShowDiscountOffer();
    }

    #region Methods_System_Delegates 
    void OnEnable()
    {
        SceneObjectsRegistry.OnChangeCountZombie += OnChangeCountZombie;

        Spawner.instance.OnCompleteWork += OnSpawnerCompleteWork;

        Home.instance.damageReceiver.OnDeath += OnHomeDestoyed;

        UserSaves.instance.OnChangeSelectedLevel += OnChangeSelectedLevel;
        UserSaves.instance.OnChangeSelectedSeason += OnChangeSelectedSeason;
        UserSaves.instance.OnChangeCountSpells += OnChangeCountSpells;
        UserSaves.instance.OnCompleteAllLevels += OnCompleteAllLevels;
        UserSaves.instance.OnChangeShopGrade += OnChangeShopGrade;
    }

    void OnDisable()
    {
        SceneObjectsRegistry.OnChangeCountZombie -= OnChangeCountZombie;

        Spawner.instance.OnCompleteWork -= OnSpawnerCompleteWork;

        Home.instance.damageReceiver.OnDeath -= OnHomeDestoyed;

        UserSaves.instance.OnChangeSelectedLevel -= OnChangeSelectedLevel;
        UserSaves.instance.OnChangeSelectedSeason -= OnChangeSelectedSeason;
        UserSaves.instance.OnChangeCountSpells -= OnChangeCountSpells;
        UserSaves.instance.OnCompleteAllLevels -= OnCompleteAllLevels;
        UserSaves.instance.OnChangeShopGrade -= OnChangeShopGrade;
    }

    void Update()
    {
        if (IsMetaGame) { GPS_CloudSaver.PushByTimer(); }

        if (IsMetaGame && Input.GetKeyDown(KeyCode.Escape))
        {
            // Disabling this component stops the Escape check and timed cloud pushes while the
            // confirm window is open; OnWindowConfirmClickNot re-enables it.
            enabled = false;
            GameObject window = UIFactory.MakeWindow(ID_Window.UIWindowConfirm, () =>
            {
                Debug.Log("Quit from Application executed");
                Application.Quit();
            });

            UIWindowConfirm uiWindowConfirm = window.GetComponent<UIWindowConfirm>();
            uiWindowConfirm.textMessage.text = LocalizationFacade.GetTextById(idQuitQuestion);
            uiWindowConfirm.OnClickNot += OnWindowConfirmClickNot;
        }
    } 
    #endregion

    #region Methods_UI_Create_Destroy
    public void CreateGamePlayUI()
    {
        instanceUIGamePlay = Instantiate(prefabUIGamePlay);
    }

    public void DestroyGamePlayUI() // on to MetaGame
    {
        Destroy(instanceUIGamePlay.gameObject);
    }

    public void CreateMetaGameUI()
    {
        instanceUIMetaGame = Instantiate(prefabUIMetaGame);

        instanceShop = Instantiate(prefabShop);
        instanceHome = Instantiate(prefabUIHome);
        instanceUIWall = Instantiate(prefabUIWall);
        instanceFactory = Instantiate(prefabFactory);

        // Weapon slots are turned back on here; DestroyMetaGameUI turns them off.
        HomeWeaponSlot.EnableOnlyUnlockedSlots();
    }

    public void DestroyMetaGameUI()
    {
        Destroy(instanceUIMetaGame.gameObject);

        Destroy(instanceShop);
        Destroy(instanceHome);
        Destroy(instanceUIWall);
        Destroy(instanceFactory);

        HomeWeaponSlot.SetActiveWeaponSlots(false); // Если нет слотов, то нет и вооружения и оружие не будет стрелять в режиме Game Play
    }
    #endregion

    #region Methods_MetaGame<->GamePlay
    public void ToGamePlayState() { StartCoroutine(ProgrammToGamePlayState()); }
    IEnumerator ProgrammToGamePlayState()
    {
        // IsStartingGame stays true for the whole transition, roughly 3.75 + 0.5 s plus the camera
        // move.
        IsStartingGame = true;
        IsMetaGame = false;
        if (OnGameStarting != null) { OnGameStarting(); }

        Spawner spawner = Spawner.instance;
        CameraController cameraController = CameraController.instance;

        // Заморозить контроллер камеры
        cameraController.SetPaused(true);

        // Закрыть тех. двери и открыть пандус
        yield return cameraController.ToGame();

        // Уничтожить ненужный Conteiner метаигры
        instanceUIMetaGame.transform.root.gameObject.SetActive(false);
        DestroyMetaGameUI(); // важно  вызвать в конце перехода в метва игру
        // Взывать появление болванчиков для ознакомления
        spawner.CreateExampleteZombies();
        yield return new WaitForSeconds(3.75f);
        // Выплев дымчатых спецэфектов
        Instantiate(prefab_FX_GO);

        // Уничтожить болванчиков
        spawner.DeleteExampleteZombies();


        // Reset before the spawner starts, so the flag from a previous battle cannot cause an
        // early victory.
        isSpawnerCompleteWork = false;
        spawner.StartProgrammSpawn();
        yield return new WaitForSeconds(0.5f);

        // Разморозить контроллер камеры
        cameraController.SetPaused(false);

        CreateGamePlayUI();
        IsStartingGame = false;

        // Money is taken here, so CollectedMoney counts only what is gained in this battle.
        startCountMoney = UserSaves.instance.Money;
        CompleteBattleStarted();
    }

    public void ToMetaGameState()
    {
        // Fired first, so guns pause before the scene is cleared.
        if (OnGameEnded != null) { OnGameEnded(); }

        // Игровые враги вне кадра, очистить всех испоганых зомби и благородных пусть летают в обьятия наших ангелов.
        ResetScene(); 

        isSpawnerCompleteWork = false;
        Spawner.instance.StopAllCoroutines();

        // Создать метаигру
        DestroyGamePlayUI();
        CameraController.instance.ToFactory();
        // The meta state, a new meta UI and OnEnterToMetaGame arrive only after a 0.667 s delay;
        // Invoke finds the method by name.
        Invoke("InvokeEventOnEnterToMetaGame", 0.667f);
    }

    void InvokeEventOnEnterToMetaGame()
    {
        IsMetaGame = true;
        Resources.UnloadUnusedAssets();
        CreateMetaGameUI();
        instanceUIMetaGame.transform.root.gameObject.SetActive(true);
        if (OnEnterToMetaGame != null) { OnEnterToMetaGame(); }

        // Если Пользователь не совершал покупок более 30 часов - проказал ему скидочять предложение.
        TryShowDiscountOffer(); 
    }

    #endregion

    #region Methods_Game_Over
    /// <summary>
    /// Stored as file time. If 31 hours have passed, the offer window opens, and its callback
    /// resets the timestamp to now.
    /// </summary>
    void TryShowDiscountOffer() 
    {
        DateTime lastWasBuySomething = DateTime.FromFileTime(UserSaves.instance.TimePointAnyPurchase);
        DateTime currentTime = DateTime.Now;
        float hoursPassedAfterLastAnyPurchase = (float)currentTime.Subtract(lastWasBuySomething).TotalHours;
        if (hoursPassedAfterLastAnyPurchase > 30) { UIFactory.MakeWindow(ID_Window.UIWindow3DiscountOffer, () => { UserSaves.instance.TimePointAnyPurchase = DateTime.Now.ToFileTime(); }); }
    }

    void ShowWindowDefeat() => UIFactory.MakeWindow(ID_Window.WindowDefeat);

    void ShowWindowVictory() => UIFactory.MakeWindow(ID_Window.WindowVictory);

    void ShowWindowResurrection()
    {
        // Time was set to 0 on defeat, so this callback restores it before ending the battle and
        // showing defeat.
        UIFactory.MakeWindow(ID_Window.WindowResurrection, () =>
        {
            Time.timeScale = 1f;
            BattleEnd();
            ShowWindowDefeat();
        });
    }
    #endregion

    #region Methods_On_Events
    /// <summary>
    /// Restarts the battle in place: clears enemies, takes a new money baseline, restores home and
    /// wall, and restarts the spawner.
    /// </summary>
    public void RestartScene()
    {
        ClearScene();
        startCountMoney = UserSaves.instance.Money;
        RestoreHome();
        Spawner.instance.StopAllCoroutines();
        Spawner.instance.StartProgrammSpawn();
        isSpawnerCompleteWork = false;
        CompleteBattleStarted();
    }

    void ResetScene()
    {
        ClearScene();
        RestoreHome();
    }

    void RestoreHome()
    {
        Home.instance.Resurrection();
        Wall.instance.RestoreNormalWall();
    }

    void ClearScene()
    {
        SceneObjectsRegistry.instance.ClearScene();
    }

    void TryToVictotyGame()
    {
        // Whichever event comes last triggers victory: if the spawner finishes with 3 zombies
        // left, victory fires when the count event reports 0.
        if (countZombiesInScene == 0 && isSpawnerCompleteWork)
        {
            OnPlayerVictoryTheGame();
        }
    }

    void MarkCurrentLevelAsCompleted()
    {
        UserSaves.instance.OpenNextLevel();
    }

    void OnChangeShopGrade(int obj) // При обнаружении повышения грейда открывается новая пушка - обновим для нее уровень.
    {
        // For each weapon id that the shop prefab's unlocked content holds and whose upgrade is
        // still -1, the upgrade is set to 0. ElementAt walks the sequence from the start on each
        // call.
        var values = Enum.GetValues(typeof(ID_Weapon)).Cast<ID_Weapon>();
        int valuesCount = values.Count();


        GameObject windowObject = ResourcesLoader.instance.LoadUIPrefabByType(ID_Window.UIWindowShop);
        UIWindowShop uiWindowShopPrefab = windowObject.GetComponent<UIWindowShop>();
        for (int i = 0; i < valuesCount; i++)
        {
            if (uiWindowShopPrefab.currentUnlockedContent.ContainsWeapon((int)values.ElementAt(i)) &&
                UserSaves.instance.GetWeaponUpgrade(values.ElementAt(i)) == -1)
            {
                UserSaves.instance.SetWeaponUpgrade(values.ElementAt(i), 0);
            }
        }
    }

    void OnWindowConfirmClickNot()
    {
        Debug.Log("Quit from Application canceled");
        enabled = true;
    }

    void OnCompleteAllLevels()
    {
        UIWindowGirlTalk window = UIFactory.MakeWindow<UIWindowGirlTalk>(ID_Window.UIWindowGirlTalk);
        window.SetText("Это не конец");
        UnityEngine.Object.Destroy(window.gameObject, 6);
    }

    void OnChangeSelectedSeason(int index) // При смене сезона немного обрадовать и удивить игрока
    {
        UIFactory.MakeWindow(ID_Window.UIWindowNewSeason);
    }

    void OnChangeCountSpells(ID_Spell id, int count) // если заклинание не открыто и нет больше кнопок - то удалить заклинания из выбранных.
    {
        if (UserSaves.instance.GetSpellUpgrade(id) == -1 && count == 0)
        {
            UserSaves.instance.RemoveSelectedSpell(id);
        }
    }


    void OnChangeCountZombie(int countZombies)
    {
        countZombiesInScene = countZombies;
        TryToVictotyGame();
    }

    void OnSpawnerCompleteWork()
    {
        isSpawnerCompleteWork = true;
        TryToVictotyGame();
    }

    void OnHomeDestoyed()
    {
        OnPlayerDefeatTheGame();
    }

    void OnPlayerDefeatTheGame() //Обработчик для проигрыша, в случаях разрушения Дома
    {
        countConsecutiveSuccessedGame = 0;

        // Hides the gameplay UI and freezes time until the resurrection window's callback runs.
        UIGamePlay.instance.transform.root.gameObject.SetActive(false);
        Time.timeScale = 0;
        ShowWindowResurrection();
    }

    void OnPlayerVictoryTheGame()
    {
        GPS_CloudSaver.PushGameDataToCloud();

        // Order: cloud push, win count, next level opened, battle end, then a window.
        countConsecutiveSuccessedGame++;

        MarkCurrentLevelAsCompleted();
        BattleEnd();

        // The rate window is shown once, only on exactly the fifth win in a row, and the victory
        // window follows from its callback.
        if (countConsecutiveSuccessedGame == 5 && !UserSaves.instance.GetAbstractStringState("ShowedRateUsWindow"))
        {
            UserSaves.instance.SetAbstractStringState(true, "ShowedRateUsWindow");
            UIFactory.MakeWindow(ID_Window.UIWindowRateUs, () => { ShowWindowVictory(); });
        }
        else
        {
            ShowWindowVictory();
        }


    }


    /* *** Методы что обрабатывают окончание и начало сражения *** */
    private void BattleEnd()
    {
        // Hides the gameplay UI, stops the spawner and raises OnGameEnded, which pauses guns.
        instanceUIGamePlay.transform.root.gameObject.SetActive(false); // отключить UI GamePlay
        Spawner.instance.StopAllCoroutines(); // остановить спавнер
        if (OnGameEnded != null) { OnGameEnded(); }

    }

    private void CompleteBattleStarted() // Когда исчезает сценка "ворота 4 призма" вызываеться этот метод 
    {
        // Shows the gameplay UI and raises OnEnterToGame, which guns use to reset and unpause.
        instanceUIGamePlay.transform.root.gameObject.SetActive(true); // включить весь GamePlay
        if (OnEnterToGame != null) { OnEnterToGame(); }


    }
    private void BeginBattle() // вызываеться до дебюта с "воротами 4 призма" 
    {
        // Same body as CompleteBattleStarted.
        instanceUIGamePlay.transform.root.gameObject.SetActive(true); // включить весь GamePlay
        if (OnEnterToGame != null) { OnEnterToGame(); }
    }
    #endregion

    #region Methods_Utils
    void OnChangeSelectedLevel(int level)
    {
        // The first-level money bonus is given once, guarded by a stored flag.
        if (UserSaves.instance.IndexSelectedLevel == 1 && UserSaves.instance.GetAbstractStringState("RecervedFirstMoney") == false)
        {
            UserSaves.instance.SetAbstractStringState(true, "RecervedFirstMoney");
            UserSaves.instance.Money += GameConfig.aditionalMoneyForFirstLevel;
            Debug.Log("Выданы дополнительные деньги в размере = " + GameConfig.aditionalMoneyForFirstLevel);
        }
    }
    public static float Get_X_Pos_on_Line_OF_Home(float Y)
    {
        // Linear in y along the home line, with y clamped to its ends. y = 1.1 gives 2.91 and y =
        // -4.56 gives 9.49. The midpoint y = -1.73 gives t = 2.83/5.66 = 0.5 and x = 6.2; any y
        // above 1.1 gives 2.91.
        float dst = upEdgePoint.y - bottomEdgePoint.y;
        float y = Mathf.Clamp(Y, bottomEdgePoint.y, upEdgePoint.y);
        float y_i = y - bottomEdgePoint.y;
        return Mathf.Lerp(bottomEdgePoint.x, upEdgePoint.x, y_i / dst);
    }

    public static void DrawGamePlayAreaGizmos(float attackDistance)
    {
        // Draws the home line, the same line shifted left by attackDistance, and the two sides
        // that join them.
        var upAttackPoint = upEdgePoint + (Vector2.left * attackDistance);
        var bottomAttackPoint = bottomEdgePoint + Vector2.left * attackDistance;
        Gizmos.DrawLine(upEdgePoint, bottomEdgePoint);
        Gizmos.DrawLine(upEdgePoint, upAttackPoint);
        Gizmos.DrawLine(bottomEdgePoint, bottomAttackPoint);
        Gizmos.DrawLine(upAttackPoint, bottomAttackPoint);
    }
    #endregion

    #region Editor_Context_Menu
    /// <summary>
    /// Editor menu entries that run the victory or defeat handlers directly.
    /// </summary>
    [ContextMenu("EmulateVictory")]
    public void EmulateVictory()
    {
        OnPlayerVictoryTheGame();
    }
    [ContextMenu("EmulateDefaut")]
    public void EmulateDefeat()
    {
        OnPlayerDefeatTheGame();
    }
    #endregion

}
