using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Сцены FirstScene, MainMenu, LevelsMap, Casino и менеджеры, которые есть в каждой сцене
public static class Scenes
{
    static GameObject fadeIn, fadeOut, processingScreen, snowflake, girlAndCasino, glowSegment;
    static TutorialTaskBase[] casinoTutorial;

    /// <summary>
    /// Builds the shared prefabs, then registers the four scene builders. The builders read these
    /// static prefab fields, so this must run before any scene is built.
    /// </summary>
    public static void Register()
    {
        fadeIn = Build.Prefab("UI/LoadingFadeIn");
        Build.Add<TimeDestructor>(fadeIn);
        fadeOut = Build.Prefab("UI/LoadingFadeOut");
        Build.Add<TimeDestructor>(fadeOut);
        processingScreen = Build.Prefab("UI/ProcessingScreen");
        Build.Add<Image>(processingScreen);
        Build.Add<Text>(Build.Go("processing", processingScreen.transform)).text = "...";

        snowflake = Build.Prefab("Decor/Snowflake");
        Build.Add<SpriteRenderer>(snowflake);
        Build.Add<TranslateMe>(snowflake).velocity = new Vector2(0, -1);

        girlAndCasino = Build.Prefab("Casino/GirlAndCasino");
        Build.Add<SpriteRenderer>(girlAndCasino);
        Build.Add<DragonBones.UnityArmatureComponent>(girlAndCasino);
        glowSegment = Build.Prefab("Casino/GlowSegment");
        Build.Add<SpriteRenderer>(glowSegment);
        Build.Add<TimeDestructor>(glowSegment);
        // выигранное в первом вращении заклинание (mustHaveSpell, Mine) игрок ставит в слот магазина
        var selectLocked = Build.Add<Task_SelectLocked_Spell>(Build.Prefab("Casino/Task_SelectLocked_Spell"));
        // Must name the same spell as the SpellCount Mine prize set up in Casino().
        selectLocked.expectedSpell = ID_Spell.Mine;
        selectLocked.useDisableAllButtons = true;
        // Listed in step order: rotate, open the shop, then select the spell.
        casinoTutorial = new TutorialTaskBase[]
        {
            Build.Add<Task_Click_Rotate>(Build.Prefab("Casino/Task_Click_Rotate")),
            Build.Add<Task_Click_Shop3>(Build.Prefab("Casino/Task_Click_Shop3")),
            selectLocked,
        };

        // Иконки языков: в JSON ссылок на спрайты нет
        var localization = Resources.Load<Localization.LocalizationDataBase>("LocalizationData");
        // Icons are written into the loaded asset before it is registered, so later users of
        // "LocalizationData" see them. Resources.Load returns null for a missing asset, so this
        // loop would then throw NullReferenceException.
        foreach (var language in localization.languagesGroup.languages)
        {
            // Loads "Sprites/<language>". A language without that sprite gets a null icon.
            language.languageIcon = Sprite(language.language);
        }
        Engine.RegisterResource("LocalizationData", localization);

        // Passed as delegates and not called here, so each scene's objects are made only when that
        // scene is built.
        Engine.RegisterScene("FirstScene", FirstScene);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("LevelsMap", LevelsMap);
        Engine.RegisterScene("Casino", Casino);
    }

    // Менеджеры каждой сцены: смена сцен, сеть, покупки, реклама, музыка. Треки только там, где есть GamePlayManager.
    public static void Managers(bool withMusicTracks)
    {
        var internet = Build.Add<InternetTools>(Build.Go("InternetTools"));
        // the setting INTERNET_CHECK_URL points the network check at another address (tests: this machine)
        internet.urlCheckInternet = Environment.GetEnvironmentVariable("INTERNET_CHECK_URL") ?? internet.urlCheckInternet;
        Build.Add<IAP_Manager>(Build.Go("IAP_Manager"));
        Build.Add<MyGoogleMobileAds>(Build.Go("MyGoogleMobileAds"));

        var general = Build.Go("GeneralManager").AddComponent<GeneralManager>();
        general.loadingFadeInPrefab = fadeIn;
        general.loadingFadeOUTPrefab = fadeOut;
        // The field is named by a string, so the compiler does not check it. The same holds for
        // every GamePlayData.Set call.
        GamePlayData.Set(general, "prefabProcessingScreen", processingScreen);

        var musicObject = Build.Go("MusicBox");
        var music = musicObject.AddComponent<MusicBox>();
        music.audioPlayer = musicObject.GetComponent<AudioSource>();
        music.audioPlayer.loop = true;
        // Without tracks, both groups get an empty array rather than null (see Tracks).
        music.metaGameMusic = Tracks(withMusicTracks ? "Music/Base" : null);
        music.gamePlayMusic = Tracks(withMusicTracks ? "Music/Battle" : null);
        Build.Fill(music);
        Build.Add<LoadVolume>(musicObject).typeAudio = TypeAudio.music;
        // audioClick is read by reflection after Build.Fill(music). Get throws if that field name
        // does not exist.
        Build.Add<LoadVolume>(Get<AudioSource>(music, "audioClick").gameObject).typeAudio = TypeAudio.sound;
        Build.Add<LoadVolume>(music.audioSell.gameObject).typeAudio = TypeAudio.sound;
    }

    static MusicBox.GroupsTracks Tracks(string path)
    {
        // A null path gives a zero-length track array. Any other path gives exactly one track.
        var tracks = new MusicBox.GroupsTracks { tracks = new MusicBox.AudioObject[path == null ? 0 : 1] };
        if (path != null)
        {
            tracks.tracks[0] = new MusicBox.AudioObject { pathToFile = path };
        }
        return tracks;
    }

    // Загрузчик окон для сцен без боя
    static void WindowsLoader()
    {
        var loader = Build.Go("ResourcesLoader").AddComponent<ResourcesLoader>();
        // These scenes load only windows. Every other list is empty, not null.
        loader.prefabs = new ZombieLoadData[0];
        loader.ui = Windows.Loads();
        loader.upgradesOfHome = new UpgradedObject[0];
        loader.normalWalls = new UpgradedObject[0];
        loader.destoyedWalls = new UpgradedObject[0];
        loader.weapons = new WeaponLoadData[0];
    }

    static void Camera()
    {
        var camera = Build.Go("Main Camera");
        // At z = -10 the camera sits behind sprites at z = 0, so they are in view.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
    }

    static void Common()
    {
        // Always false: none of these four scenes gets music tracks.
        Managers(false);
        WindowsLoader();
        Camera();
    }

    static void FirstScene()
    {
        Common();
        var manager = Build.Go("FirstSceneManager");
        Build.Add<FirstSceneManager>(manager);
        var commander = Build.Add<CMD_Commander>(manager);
        // the setting GAME_COMMANDS: commands separated by ';', run on start as the inspector's commandsOnStart
        var commands = Environment.GetEnvironmentVariable("GAME_COMMANDS");
        if (commands != null)
        {
            GamePlayData.Set(commander, "commandsOnStart",
                commands.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        }
    }

    static void MainMenu()
    {
        Common();
        Build.Add<UIMainMenu>(Build.Go("UIMainMenu"));

        var background = Build.Go("background");
        Build.Add<SpriteRenderer>(background);
        Build.Add<RandomSprite>(background).srites = new[] { Sprite("winter"), Sprite("summer") };
        var snow = Build.Add<SpawnerSnow>(Build.Go("snow"));
        snow.prefabsEnemy = new[] { snowflake };
        snow.BG = background.transform;
        snow.offset = new Vector2(0, 5);
        snow.spawnAreaSize = new Vector2(8, 1);

        var debug = Build.Go("GPS_DebugUI");
        var gps = Build.Add<GPS_DebugUI>(debug);
        Button(debug, "Init").onClick.AddListener(gps.Init);
        Button(debug, "PUSH").onClick.AddListener(gps.PUSH);
        Button(debug, "PULL").onClick.AddListener(gps.PULL);
        Button(debug, "DELETE").onClick.AddListener(gps.DELETE);
        Button(debug, "ReportValueToLeaderBoard").onClick.AddListener(gps.ReportValueToLeaderBoard);
        Button(debug, "SHOW_LEADER_BOARD").onClick.AddListener(gps.SHOW_LEADER_BOARD);
        var test = Build.Add<tester>(debug);
        test.wwwFormForTest.url = test.url;
        test.wwwFormForTest.fields = new[]
        {
            new tester.FieldOfRequest { name = "name", value = test.fileName },
            new tester.FieldOfRequest { name = "data", value = test.descriptionOfSave }
        };
        Button(debug, "DownloadDataFrom").onClick.AddListener(test.DownloadDataFrom);
        Button(debug, "UploadDataTo").onClick.AddListener(test.UploadDataTo);
        Button(debug, "UploadCurrentSaves").onClick.AddListener(test.UploadCurrentSaves);

        var feedbackObject = Build.Go("UIFeedback");
        var feedback = feedbackObject.AddComponent<UIFeedback>();
        feedback.windowFeedback = Build.Go("windowFeedback", feedbackObject.transform);
        feedback.buttonSendFeedback = Button(feedback.windowFeedback, "buttonSendFeedback");
        feedback.buttonCancelSendFeedback = Button(feedback.windowFeedback, "buttonCancelSendFeedback");
        feedback.textMessage = Build.Go("textMessage", feedback.windowFeedback.transform).AddComponent<InputField>();
        Build.Fill(feedback);
    }

    static void LevelsMap()
    {
        Common();
        var mapObject = Build.Go("UILevelMap");
        var seasonNumber = Build.Add<SeasonNumber>(Build.Go("viewedSeason", mapObject.transform));
        var map = mapObject.AddComponent<UILevelMap>();

        var grid = Build.Go("levels", mapObject.transform);
        grid.AddComponent<GridLayoutGroup>();
        Build.Add<GridScaler>(grid);
        // One button per level of a season. Names and labels are 1-based: index 0 is "level1" and
        // shows "1".
        map.buttonsLevel = new ButtonLevel[GameConfig.countLevelsInSeason];
        for (int i = 0; i < map.buttonsLevel.Length; i++)
        {
            var levelObject = Build.Go("level" + (i + 1), grid.transform);
            var level = map.buttonsLevel[i] = levelObject.AddComponent<ButtonLevel>();
            level.targetGrapics = levelObject.AddComponent<Image>();
            level.targetButton = levelObject.AddComponent<Button>();
            level.targetButton.targetGraphic = level.targetGrapics;
            level.stars = new Image[3];
            for (int s = 0; s < level.stars.Length; s++)
            {
                level.stars[s] = Build.Go("star" + (s + 1), levelObject.transform).AddComponent<Image>();
            }
            Build.Fill(level);
            // Must stay after Build.Fill(level), because textNumberLevel is not assigned before it
            // here.
            level.textNumberLevel.text = (i + 1).ToString();
        }
        // Marks and backgrounds are both sized by countSesons and filled by the same index, so
        // mark i goes with background i.
        map.selectSeasonMarks = new Image[GameConfig.countSesons];
        var background = Build.Go("BG_Of_Season");
        var backgrounds = Build.Add<BG_Of_Season>(background);
        backgrounds.backgrounds = new GameObject[GameConfig.countSesons];
        for (int i = 0; i < GameConfig.countSesons; i++)
        {
            map.selectSeasonMarks[i] = Build.Go("seasonMark" + (i + 1), mapObject.transform).AddComponent<Image>();
            backgrounds.backgrounds[i] = Build.Go("season" + (i + 1), background.transform);
            Build.Add<SpriteRenderer>(backgrounds.backgrounds[i]);
            Build.Add<RandomSprite>(backgrounds.backgrounds[i]).srites = new[] { Sprite("day"), Sprite("night") };
        }
        GamePlayData.Set(map, "m_BgOfSeason", backgrounds);
        GamePlayData.Set(map, "m_SeasonNumberLevel", seasonNumber);
        Build.Add<LevelNumber>(Build.Go("levelNumber", mapObject.transform));
        var seasonAndLevel = Build.Go("seasonAndLevelNumber", mapObject.transform);
        seasonAndLevel.AddComponent<Text>();
        Build.Add<SeasonAndLevelNumber>(seasonAndLevel);
        Build.Fill(map);
    }

    static void Casino()
    {
        Common();
        // заклинания в магазине казино перетаскиваются через CameraController
        UnityEngine.Camera.main.gameObject.AddComponent<CameraController>();
        var casinoObject = Build.Go("UIWindowCasino");
        var casino = casinoObject.AddComponent<UIWindowCasino>();
        casino.priceOneRotate = new PriceBySpins { spins = 1 };
        // The group counts add up to 4 + 2 + 2 = 8, the same as the number of reel slots below.
        casino.prizeGroups = new[]
        {
            Group(4, Prize(UIWindowCasino.ID_Prize_Type.Money, 100), Prize(UIWindowCasino.ID_Prize_Type.Money, 300)),
            Group(2, Prize(UIWindowCasino.ID_Prize_Type.Spin, 1), Prize(UIWindowCasino.ID_Prize_Type.Resurrection, 1)),
            Group(2, Prize(UIWindowCasino.ID_Prize_Type.SpellCount, 2, ID_Spell.TNT), Prize(UIWindowCasino.ID_Prize_Type.SpellCount, 1, ID_Spell.Mine)),
        };
        casino.configSpells = GamePlayScene.WeaponsConfig();
        casino.prefabGlowSegment = glowSegment;
        casino.prefabGirlAndCasino = girlAndCasino;
        casino.prefabsOfTutorial = casinoTutorial;

        // Барабан: слоты по кругу, слот 5 под указателем, пока барабан не повёрнут
        var reel = Build.Go("reel", casinoObject.transform);
        casino.anim = reel.AddComponent<Animator>();
        // Must be added after the Animator: AddComponent runs Awake at once, and
        // ReelAnimation.Awake reads the Animator.
        reel.AddComponent<ReelAnimation>();
        casino.slots = new SlotReeelOfCasino[8];
        for (int i = 0; i < casino.slots.Length; i++)
        {
            var slot = Build.Go("slot" + (i + 1), reel.transform);
            // Slots sit 45° apart, counter-clockwise. Index 5 lands at 90°, straight up at (0,
            // ReelRadius), under the pointer. Example: i = 0 gives 90 - 5 * 45 = -135°, and i = 6
            // gives 135°.
            float angle = (90 + (i - 5) * 360f / casino.slots.Length) * Mathf.Deg2Rad;
            slot.transform.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * ReelRadius;
            slot.AddComponent<Collider2D>().radius = 0.67f;
            casino.slots[i] = Build.Add<SlotReeelOfCasino>(slot);
        }
        var pointer = Build.Go("pointer", casinoObject.transform);
        // Same point as slot index 5 at rest. Changing ReelRadius moves both together.
        pointer.transform.localPosition = new Vector3(0, ReelRadius, 0);
        var pointerCollider = pointer.AddComponent<Collider2D>();
        pointerCollider.radius = 0.1f;
        pointerCollider.isTrigger = true;

        var indicator = Build.Go("prizeIndicator", casinoObject.transform);
        casino.prizeIndicator = Build.Add<TaskMove>(indicator);
        casino.prizeIndicator.curveMoveBehaviour = AnimationCurve.Linear(0, 0, 1, 1);
        Build.Fill(casino);
        // Must stay after Build.Fill(casino), because soundSpin and soundClick are not assigned
        // earlier here.
        Build.Add<LoadVolume>(casino.soundSpin.gameObject).typeAudio = TypeAudio.sound;
        Build.Add<LoadVolume>(casino.soundClick.gameObject).typeAudio = TypeAudio.sound;
    }

    const float ReelRadius = 2;

    static UIWindowCasino.PrizeGroup Group(int count, params UIWindowCasino.Prize[] prizes)
    {
        // The group takes its first prize's name, e.g. "Money 100". An empty prize list throws
        // IndexOutOfRangeException.
        return new UIWindowCasino.PrizeGroup { name = prizes[0].name, countPrizesFromThisGroup = count, prizes = prizes };
    }

    static UIWindowCasino.Prize Prize(UIWindowCasino.ID_Prize_Type type, int count, ID_Spell spell = ID_Spell.TNT)
    {
        // The name is type plus count, e.g. "SpellCount 2". Prizes that pass no spell get TNT.
        return new UIWindowCasino.Prize { name = type + " " + count, type = type, count = count, id_spell = spell };
    }

    public static Button Button(GameObject parent, string name)
    {
        var go = Build.Go(name, parent.transform);
        var button = go.AddComponent<Button>();
        button.targetGraphic = go.AddComponent<Image>();
        return button;
    }

    static Sprite Sprite(string name)
    {
        return Resources.Load<Sprite>("Sprites/" + name);
    }

    static T Get<T>(object target, string field)
    {
        // GetField returns null for an unknown name, so a wrong field name throws
        // NullReferenceException. A wrong T throws InvalidCastException.
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

}

// Клип "Rotate" аниматора барабана: быстрый оборот за 0.4 с, каждый слот проходит под указателем
public class ReelAnimation : MonoBehaviour
{
    Animator m_Animator;
    int m_SeenTriggers;
    int m_FramesLeft;

    void Awake()
    {
        m_Animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Triggers already scanned are skipped, so each "Rotate" entry starts a turn only once.
        for (; m_SeenTriggers < m_Animator.triggers.Count; m_SeenTriggers++)
        {
            if (m_Animator.triggers[m_SeenTriggers] == "Rotate")
            {
                // 12 frames × 30° = 360°, a full turn, so the slot under the pointer is the same
                // before and after. At 30 frames per second this takes 0.4 s.
                m_FramesLeft = 12;
            }
        }
        if (m_FramesLeft > 0)
        {
            m_FramesLeft--;
            transform.Rotate(0, 0, 30);
        }
    }
}
