/*
 * Builds the GamePlay scene entirely from code. Register runs first, creating the weapon config
 * and every template the scene needs, then hands BuildScene to Engine to run when the scene is
 * built. The builders share state through static fields and s_Prefabs, so their order in Register
 * matters: Config precedes every reader of s_Config, Effects and Spells precede the Zombies,
 * Weapons and spell buttons that look their prefabs up by path, and Zombies precedes
 * TutorialTasks. BuildScene then places the live camera, spawner, wall, home and managers and
 * wires them to the stored templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

// Сцена GamePlay: база (дом, забор, мастерская, завод) и бой (спавнер, зомби, оружие, заклинания), с префабами, которые нужны только ей.
public static class GamePlayScene
{
    /// <summary>
    /// Layer indices used both as an object's own layer and in impact target masks: 1 &lt;&lt; 8 =
    /// 256 selects zombies, and 1 &lt;&lt; 9 = 512 selects the wall and home.
    /// </summary>
    public const int LayerZombie = 8;
    public const int LayerBuilding = 9;

    static ConfigWeaponsList s_Config;
    static SeasonProgramsSpawn[] s_Programs;
    static GameObject s_UIGamePlay;
    static GameObject s_UIMetaGame;
    static GameObject s_Factory;
    static GameObject s_Shop;
    static GameObject s_UIHome;
    static GameObject s_UIWall;
    static GameObject s_Smoke;
    static GameObject s_WeaponTools;
    /// <summary>
    /// Keyed by full resource path. Only objects made through the local Prefab helper land here;
    /// ones made by Build.Prefab directly (UI, Windows, Base) are kept in their own fields or not
    /// at all. Lookups use the indexer, so a path must be registered before it is read.
    /// </summary>
    static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

    public static void Register()
    {
        // Must come first, because ShopWindow.Register, ChooseWeaponWindow, the spell buttons and
        // every zombie award read s_Config.
        s_Config = Config();
        s_Programs = GamePlayData.SpawnPrograms();
        Effects();
        Spells();
        Zombies();
        Weapons();
        Buildings();
        ShopWindow.Register(s_Config);
        ChooseWeaponWindow();
        s_UIMetaGame = UIMetaGamePrefab();
        s_UIGamePlay = UIGamePlayPrefab();
        s_UIHome = UIHomePrefab();
        s_UIWall = UIWallPrefab();
        s_Shop = WorkshopPrefab();
        s_Factory = FactoryPrefab();
        TutorialTasks();
        // BuildScene is only passed here, not called; it runs later and reads the static templates
        // filled above.
        Engine.RegisterScene("GamePlay", BuildScene);
    }

    /// <summary>
    /// Maps a weapon id to its component family. For example, Lazer2 and Pinball both give
    /// "LazerTower", and any id not listed, Rifle included, falls through to "Gun".
    /// </summary>
    public static string WeaponClass(ID_Weapon id)
    {
        switch (id)
        {
            case ID_Weapon.Launcher:
            case ID_Weapon.Launcher2:
                return "Launcher";
            case ID_Weapon.FlameTower:
                return "FlameTower";
            case ID_Weapon.LazerGun:
            case ID_Weapon.Pinball:
            case ID_Weapon.Lazer:
            case ID_Weapon.Lazer2:
            case ID_Weapon.Lazer3:
                return "LazerTower";
            default:
                return "Gun";
        }
    }

    static string WeaponPath(ID_Weapon id)
    {
        // Rifle and SniperRifle get their own prefab path even though WeaponClass sends them to
        // "Gun". Every possible result ("Weapons/Gun", "Rifle", "Launcher", "FlameTower" or
        // "LazerTower") matches a prefab made in Weapons.
        bool rifle = id == ID_Weapon.Rifle || id == ID_Weapon.SniperRifle;
        return "Weapons/" + (rifle ? "Rifle" : WeaponClass(id));
    }

    public static ConfigWeaponsList WeaponsConfig()
    {
        return s_Config;
    }

    static ConfigWeaponsList Config()
    {
        var config = ScriptableObject.CreateInstance<ConfigWeaponsList>();
        // Creates one entry per enum value, in the order Enum.GetValues returns them, each with a
        // placeholder icon named after the id.
        config.weapons = Enum.GetValues<ID_Weapon>().Select(id => GamePlayData.Weapon(id, Icon(id.ToString()))).ToList();
        config.spells = Enum.GetValues<ID_Spell>().Select(id => GamePlayData.Spell(id, Icon(id.ToString()))).ToList();
        Engine.RegisterResource("Configs/WeaponsList", config);
        return config;
    }

    // ---------- Сцена ----------

    static void BuildScene()
    {
        Scenes.Managers(true);

        var loader = Build.Go("ResourcesLoader");
        var resources = loader.AddComponent<ResourcesLoader>();
        // Each entry pairs load data with the path of a template that Register created; Load
        // stores the path and returns the same object so it fits in these initializers.
        resources.prefabs = new[]
        {
            Load(new ZombieLoadData { type = ID_Zombie.Bodybuilder_1 }, "Zombies/Zombie_Melee"),
            Load(new ZombieLoadData { type = ID_Zombie.Scientist_2 }, "Zombies/Zombie_Ranged"),
            Load(new ZombieLoadData { type = ID_Zombie.Miner_3 }, "Zombies/Zombie_Ranged_x2"),
            Load(new ZombieLoadData { type = ID_Zombie.Butcher_4 }, "Zombies/Zombie_Exploder"),
            Load(new ZombieLoadData { type = ID_Zombie.Zombie_Clown_0 }, "Zombies/Zombie_Clown")
        };
        resources.ui = Windows.Loads();
        // Creates one entry per grade, counting g from 0: home grade 2 loads "Homes/Grade_2", and
        // the walls get matching normal and destroyed lists from the templates made in Buildings.
        resources.upgradesOfHome = Enumerable.Range(0, GameConfig.countHomeGrades).Select(g => Load(new UpgradedObject { upgrade = g }, "Homes/Grade_" + g)).ToArray();
        resources.normalWalls = Enumerable.Range(0, GameConfig.countWallGrades).Select(g => Load(new UpgradedObject { upgrade = g }, "Walls/Wall_" + g)).ToArray();
        resources.destoyedWalls = Enumerable.Range(0, GameConfig.countWallGrades).Select(g => Load(new UpgradedObject { upgrade = g }, "Walls/WallDestroyed_" + g)).ToArray();
        // Because of WeaponPath, several ids share one prefab; for example, Launcher and Launcher2
        // both load "Weapons/Launcher".
        resources.weapons = Enum.GetValues<ID_Weapon>().Select(id => Load(new WeaponLoadData { type = id }, WeaponPath(id))).ToArray();

        var cameraObject = Build.Go("Main Camera");
        // The camera starts at x = 8 with limits 8 to 20, a span that reaches from the home (x =
        // 7) past the workshop (x = 14) to the factory (x = 20). gamePosition x = 0 lies near the
        // wall at x = 1, while the spawn points sit at x = -8.
        cameraObject.transform.position = new Vector3(8, -1.5f, -10);
        var camera = cameraObject.AddComponent<CameraController>();
        camera.minPosX = 8;
        camera.maxPosX = 20;
        camera.gamePosition = new Vector3(0, -1.5f, -10);

        Build.Go("SceneObjectsRegistry").AddComponent<SceneObjectsRegistry>();

        var spawnerObject = Build.Go("Spawner");
        var spawner = spawnerObject.AddComponent<Spawner>();
        // Index i sets both the name and the sorting order: Point_0 sits at world (-8, -3.5) with
        // orderInLayer 0, and Point_2 at (-8, -0.5) with orderInLayer 2.
        spawner.points = new[] { -3.5f, -2f, -0.5f }.Select((y, i) => new PointSpawnConfig
        {
            point = At(Build.Go("Point_" + i, spawnerObject.transform), -8, y),
            orderInLayer = i
        }).ToArray();
        GamePlayData.Set(spawner, "seasonsProgramsSpawn", s_Programs);

        WallObject();
        HomeObject();

        var managerObject = Build.Go("GamePlayManager");
        var manager = managerObject.AddComponent<GamePlayManager>();
        // These are the templates Register stored; if BuildScene ran before Register, GetComponent
        // on the null static would throw.
        manager.prefabUIGamePlay = s_UIGamePlay.GetComponent<UIGamePlay>();
        manager.prefabUIMetaGame = s_UIMetaGame.GetComponent<UIMetaGame>();
        manager.prefabFactory = s_Factory;
        manager.prefabShop = s_Shop;
        manager.prefabUIHome = s_UIHome;
        manager.prefabUIWall = s_UIWall;
        manager.prefab_FX_GO = s_Smoke;

        Build.Go("TutorialManager").AddComponent<TutorialManager>().steps = GamePlayData.TutorialSteps();

        Decor();
    }

    static void WallObject()
    {
        var go = Build.Go("Wall");
        At(go.transform, 1, -2);
        // Layer 9 matches the target mask given to Stone projectiles in Spells.
        go.layer = LayerBuilding;
        Collider(go, 1.5f);
        var receiver = go.AddComponent<DamageReceiver>();
        var wall = go.AddComponent<Wall>();
        wall.damageReceiver = receiver;
        // takeDamagePoint sits at local (-0.8, 0), which is world (0.2, -2), just left of the
        // wall's centre at x = 1.
        wall.takeDamagePoint = At(Build.Go("takeDamagePoint", go.transform), -0.8f, 0, true);
        wall.prefabFXDestoroy = s_Prefabs["Effects/WallDestroyFX"];
        // Fill runs after the manual assignments, so it only adds placeholders for the serialized
        // fields still empty.
        Build.Fill(wall);
    }

    static void HomeObject()
    {
        var go = Build.Go("Home");
        At(go.transform, 7, -1.7f);
        go.layer = LayerBuilding;
        Collider(go, 2);
        var home = go.AddComponent<Home>();
        home.damageReceiver = go.AddComponent<DamageReceiver>();
        var place = Build.Go("place", go.transform);
        // Every home grade is built against the same shared "place" child.
        home.grades = Enumerable.Range(0, GameConfig.countHomeGrades).Select(g => GamePlayData.HomeGrade(g, place.transform)).ToArray();
        home.pointLaunchAmmo = At(Build.Go("pointLaunchAmmo", go.transform), -1, 1, true);
        home.resurrectionPusher = s_Prefabs["Effects/ResurrectionPusher"];

        var slotsRoot = Build.Go("WeaponsSlotsRoot", go.transform);
        home.WeaponsSlotsRoot = slotsRoot.transform;
        // Local positions for at most four slots. Slot i takes positions[i], so SlotHomeGrades
        // must have no more than four entries, and at least two, because slots[0] and slots[1] are
        // read below.
        var positions = new[] { new Vector2(-2, 1.7f), new Vector2(-1.5f, -1.3f), new Vector2(-1, 0.7f), new Vector2(0, 2.2f) };
        var slots = new HomeWeaponSlot[GamePlayData.SlotHomeGrades.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            var slotObject = Build.Go("Slot_" + i, slotsRoot.transform);
            At(slotObject.transform, positions[i].x, positions[i].y, true);
            var slot = slotObject.AddComponent<HomeWeaponSlot>();
            // The slot index doubles as the ID_SlotWeapon value, so slot 0 gets (ID_SlotWeapon)0.
            slot.id = (ID_SlotWeapon)i;
            slot.weaponsConfig = s_Config;
            slot.button = Scenes.Button(slotObject, "buttonSlot_" + i);
            slot.weapons = GamePlayData.SlotWeapons(i);
            // All slots share the single WeaponTools template created in Effects.
            slot.prefabWeaponTools = s_WeaponTools;
            slot.gradeHomeForUnlock = GamePlayData.SlotHomeGrades[i];
            slot.place = Build.Go("place", slotObject.transform).transform;
            slot.window = Build.Go("window", slotObject.transform);
            slot.windowLattice = Build.Go("windowLattice", slotObject.transform);
            slot.door = SpriteObject("door", slotObject.transform).GetComponent<SpriteRenderer>();
            slot.spriteOpenDoor = Icon("spriteOpenDoor");
            slot.rectGlow = Build.Go("rectGlow", slotObject.transform);
            slot.additionalObjects = new GameObject[0];
            slots[i] = slot;
        }
        home.firstWeaponSlot = slots[0];
        home.secondWeaponSlot = slots[1];
    }

    // облака за базой сдвигаются за камерой
    static void Decor()
    {
        var go = Build.Go("Clouds");
        At(go.transform, 10, 3);
        GamePlayData.Set(go.AddComponent<ParallaxEffect>(), "m_Renderer", go.AddComponent<SpriteRenderer>());
    }

    // ---------- Эффекты, снаряды, заклинания ----------

    static void Effects()
    {
        foreach (var (path, time) in new[] { ("Effects/SmokeFX", 2f), ("Effects/GroundHit", 0.4f), ("Effects/BloodHit", 0.4f), ("Effects/ZombieDeath", 1f), ("Effects/WallDestroyFX", 3f) })
        {
            // Gives each effect a TimeDestructor delay: SmokeFX 2, GroundHit and BloodHit 0.4,
            // ZombieDeath 1, WallDestroyFX 3.
            Timed(Prefab(path), time);
        }
        // The smoke template is also kept in its own field, because BuildScene hands it to the
        // manager as prefab_FX_GO.
        s_Smoke = s_Prefabs["Effects/SmokeFX"];

        var coins = Prefab("Effects/CoinRain");
        Timed(coins, 1.5f);
        // The coins move at velocity (0, 2), straight up, during their delay of 1.5.
        coins.AddComponent<TranslateMe>().velocity = new Vector2(0, 2);

        var item = Prefab("Effects/BonusItem");
        Collider(item, 0.7f);
        var bonus = item.AddComponent<BonusItem>();
        bonus.m_render = item.AddComponent<SpriteRenderer>();

        // при воскрешении дом отталкивает зомби
        var pusher = Prefab("Effects/ResurrectionPusher");
        Trigger(pusher, 6);
        // Applies the same push as the Wind spell, velocity (-60, 0) on the zombie layer only, but
        // with trigger and impact radius 6 instead of 12.
        GamePlayData.Set(Impact<ApplyReplace>(pusher, 6, LayerZombie), "velocity", new Vector2(-60, 0));
        Timed(pusher, 1);

        var tools = Prefab("UI/WeaponTools");
        // Build.Add fills the empty serialized fields of ActiveWeaponSlot with placeholder
        // children.
        Build.Add<ActiveWeaponSlot>(tools);
        s_WeaponTools = tools;
    }

    static void Spells()
    {
        // Arguments are speed, damage, radius, target layer and camera shake. Stone targets
        // LayerBuilding, so the stones thrown by ranged zombies hit the wall and home. Rocket and
        // TNT target zombies, and only TNT shakes the camera.
        Thrown("Projectiles/Stone", 8, 5, 1, LayerBuilding, false);
        Thrown("Projectiles/Rocket", 10, 20, 1.5f, LayerZombie, false);
        Thrown("Spells/TNT", 10, 30, 2, LayerZombie, true);

        var mine = Prefab("Spells/Mine");
        // The trigger radius (0.5) is smaller than the damage radius (1.5).
        Trigger(mine, 0.5f);
        Impact<ApplyDamage>(mine, 1.5f, LayerZombie).damage = 50;

        var battery = Prefab("Spells/Battery");
        Trigger(battery, 1);
        // A ChangeSpeed with mod 0 and duration 2 over radius 2; Freeze below uses mod 0.3 and
        // duration 3.
        Slow(battery, 2, 0, 2);
        Impact<ApplyDamage>(battery, 2, LayerZombie).damage = 10;
        Timed(battery, 5);

        var drop = Prefab("Spells/RainDrop");
        Trigger(drop, 1);
        Impact<ApplyDamage>(drop, 1.5f, LayerZombie).damage = 20;
        Timed(drop, 1);

        var rain = Prefab("Spells/Rain");
        // Rain uses RainDrop as its prefab, with count 6 over time 3 inside a Bounds of size 8 by
        // 4 centred at zero. The Rain object's own delay is 4.
        var spawner = rain.AddComponent<ObjectSpawner>();
        GamePlayData.Set(spawner, "prefab", drop);
        GamePlayData.Set(spawner, "count", 6);
        GamePlayData.Set(spawner, "time", 3f);
        GamePlayData.Set(spawner, "area", new Bounds(Vector3.zero, new Vector3(8, 4, 0)));
        Timed(rain, 4);

        var wind = Prefab("Spells/Wind");
        Trigger(wind, 12);
        GamePlayData.Set(Impact<ApplyReplace>(wind, 12, LayerZombie), "velocity", new Vector2(-60, 0));
        Timed(wind, 1);

        var freeze = Prefab("Spells/Freeze");
        Trigger(freeze, 12);
        Slow(freeze, 12, 0.3f, 3);
        Timed(freeze, 1);

        var nuke = Prefab("Spells/Nuke");
        Trigger(nuke, 12);
        var damage = Impact<ApplyDamage>(nuke, 12, LayerZombie);
        damage.damage = 100;
        // Among all the spells, powerFromRadius is set only for Nuke.
        GamePlayData.Set(damage, "powerFromRadius", true);
        GamePlayData.Set(damage, "useCamShake", true);
        Timed(nuke, 1);
    }

    // снаряд: летит до точки, там его воздействие бьёт по слою
    static void Thrown(string path, float speed, float damage, float radius, int layer, bool shake)
    {
        var go = Prefab(path);
        go.AddComponent<SpriteRenderer>();
        var projectile = go.AddComponent<ProjectileMelee>();
        projectile.speed = speed;
        var impact = Impact<ApplyDamage>(go, radius, layer);
        impact.damage = damage;
        GamePlayData.Set(impact, "useCamShake", shake);
        // The same ApplyDamage is both a component on the object and the projectile's impact
        // reference.
        projectile.impact = impact;
    }

    static void Slow(GameObject go, float radius, float mod, float duration)
    {
        var slow = Impact<ChangeSpeed>(go, radius, LayerZombie);
        slow.duration = duration;
        // A Slow is a ChangeSpeed impact on the zombie layer, with its own duration and speed
        // modifier.
        GamePlayData.Set(slow, "mod", mod);
    }

    static T Impact<T>(GameObject go, float radius, int layer) where T : ImpactBase
    {
        var impact = go.AddComponent<T>();
        GamePlayData.Set(impact, "radiusOfAction", radius);
        // A one-bit mask, so each impact targets exactly one layer; for example, layer 8 gives
        // 256.
        GamePlayData.Set(impact, "maskTargets", (LayerMask)(1 << layer));
        return impact;
    }

    static void Trigger(GameObject go, float radius)
    {
        Collider(go, radius).isTrigger = true;
        go.AddComponent<TriggerInvoker>();
    }

    static void Timed(GameObject go, float time)
    {
        go.AddComponent<TimeDestructor>().deley = time;
    }

    // ---------- Зомби ----------

    static void Zombies()
    {
        // Arguments are hp, speed, attack distance and money: the melee zombie has 30 hp, speed 1,
        // reach 0.5 and gives 10.
        var melee = ZombieBase<Zombie_Melee>("Zombies/Zombie_Melee", 30, 1, 0.5f, 10);
        melee.damage = 10;

        var ranged = ZombieBase<Zombie_Ranged>("Zombies/Zombie_Ranged", 20, 1, 3, 15);
        // Reads "Projectiles/Stone", so Spells must run before Zombies.
        ranged.prefabProjectile = s_Prefabs["Projectiles/Stone"];
        ranged.pointLaunchProjectile = At(Build.Go("pointLaunchProjectile", ranged.transform), 0.3f, 0.8f, true);

        var ranged2 = ZombieBase<Zombie_Ranged_x2>("Zombies/Zombie_Ranged_x2", 40, 0.8f, 3, 25);
        ranged2.prefabProjectile = s_Prefabs["Projectiles/Stone"];
        ranged2.projectile_2 = s_Prefabs["Projectiles/Stone"];
        ranged2.pointLaunchProjectile = At(Build.Go("pointLaunchProjectile", ranged2.transform), 0.3f, 0.8f, true);
        // The second launch point mirrors the first: local (-0.3, 0.8) against (0.3, 0.8).
        ranged2.pointLaunchProjectile_2 = At(Build.Go("pointLaunchProjectile_2", ranged2.transform), -0.3f, 0.8f, true);

        var exploder = ZombieBase<Zombie_Exploder>("Zombies/Zombie_Exploder", 20, 1.5f, 1, 20);
        exploder.damage = 30;

        // The clown is built apart from ZombieBase, with no zombie layer, DamageReceiver or HP
        // bar, and its armature is stored on the component.
        var clownObject = Prefab("Zombies/Zombie_Clown");
        Collider(clownObject, 0.6f);
        clownObject.AddComponent<Animator>();
        var clown = clownObject.AddComponent<Zombie_Bonus>();
        clown.armatureAnim = Build.Go("Armature", clownObject.transform).AddComponent<UnityArmatureComponent>();
        clown.prefabRainCoins = s_Prefabs["Effects/CoinRain"];
        clown.GarantMoney = 50;
        clown.speed = 1;
        clown.lifeTime = 10;
        // The chance values are 30, 30, 5, 5 and four 2s, which sum to 78.
        clown.awards = new[]
        {
            Award(ID_Award.Money, 30, 50, 100),
            Award(ID_Award.SpellCount, 30, 1, 3),
            Award(ID_Award.SpellUpgrade, 5, 1, 1),
            Award(ID_Award.WeaponUpgrade, 5, 1, 1),
            Award(ID_Award.WallUpgrade, 2, 1, 1),
            Award(ID_Award.HomeUpgrade, 2, 1, 1),
            Award(ID_Award.ShopUpgrade, 2, 1, 1),
            Award(ID_Award.FactoryUpgrade, 2, 1, 1)
        };
    }

    static Zombie_Bonus.AwardConfig Award(ID_Award type, float chance, int min, int max)
    {
        // Every award shares the coin rain and bonus item templates and the config, and sets
        // idSpell to TNT and idWeapon to Gun whatever its type.
        return new Zombie_Bonus.AwardConfig
        {
            prefabRainCoins = s_Prefabs["Effects/CoinRain"],
            prefabBonusItem = s_Prefabs["Effects/BonusItem"].GetComponent<BonusItem>(),
            configFile = s_Config,
            type = type,
            idSpell = ID_Spell.TNT,
            idWeapon = ID_Weapon.Gun,
            minCount = min,
            maxCount = max,
            chance = chance
        };
    }

    static T ZombieBase<T>(string path, float hp, float speed, float distanceAttack, int money) where T : Zombie
    {
        var go = Prefab(path);
        // Layer 8 is the layer that the rocket, mine and spell impacts mask for.
        go.layer = LayerZombie;
        Collider(go, 0.5f);
        go.AddComponent<Animator>();
        var receiver = go.AddComponent<DamageReceiver>();
        receiver.maxHp = hp;
        receiver.prefabAfterDeath = s_Prefabs["Effects/ZombieDeath"];
        receiver.prefabBloodHit = s_Prefabs["Effects/BloodHit"];
        go.AddComponent<FXReceiver>();
        Build.Go("Armature", go.transform).AddComponent<UnityArmatureComponent>();
        var bar = Build.Go("HP_Bar", go.transform);
        At(bar.transform, 0, 1.2f, true);
        // The fill image sits two levels down, at HP_Bar/Bar/hp_bar, with HP_Bar at local (0, 1.2)
        // above the zombie.
        bar.AddComponent<UI_HP_Bar>().hp_bar = Build.Go("hp_bar", Build.Go("Bar", bar.transform).transform).AddComponent<Image>();
        var zombie = go.AddComponent<T>();
        zombie.speed = speed;
        zombie.distanceAttack = distanceAttack;
        zombie.giveMoney = money;
        return zombie;
    }

    // ---------- Оружие ----------

    static void Weapons()
    {
        // Second argument is attackPerSeconds: Gun 2, Rifle 1, Launcher 0.5, FlameTower 5,
        // LazerTower 0.5.
        var gun = WeaponBase<Gun>("Weapons/Gun", 2);
        GamePlayData.Set(gun, "capacity", 6);
        gun.ammoRain = new PS_Line[0];

        // The rifle reuses the Gun class but sets damage 15, a zombie-only mask and up to 3
        // targets through.
        var rifle = WeaponBase<Gun>("Weapons/Rifle", 1);
        GamePlayData.Set(rifle, "damage", 15f);
        GamePlayData.Set(rifle, "maskOfTargets", (LayerMask)(1 << LayerZombie));
        rifle.countTargetsThrough = 3;
        rifle.ammoRain = new[] { Build.Add<PS_Line>(Build.Go("ammoRain", rifle.transform)) };

        var launcher = WeaponBase<Launcher>("Weapons/Launcher", 0.5f);
        launcher.prefabProjectile = s_Prefabs["Projectiles/Rocket"];

        var flame = WeaponBase<FlameTower>("Weapons/FlameTower", 5);
        flame.flameLine = Build.Add<PS_Line>(Build.Go("flameLine", flame.transform));
        // The impact field is declared with a base type, hence the cast to ApplyDamage when damage
        // is set.
        flame.impact = Impact<ApplyDamage>(Build.Go("impact", flame.transform), 1, LayerZombie);
        ((ApplyDamage)flame.impact).damage = 3;

        var lazer = WeaponBase<LazerTower>("Weapons/LazerTower", 0.5f);
        lazer.line = Build.Go("line", lazer.transform).AddComponent<LineRenderer>();
        lazer.impact = Impact<ApplyDamage>(Build.Go("impact", lazer.transform), 0.8f, LayerZombie);
        ((ApplyDamage)lazer.impact).damage = 4;
        lazer.particles = new[] { Build.Go("particles", lazer.transform).AddComponent<ParticleSystem>() };
        lazer.timeRay = 1;
    }

    static T WeaponBase<T>(string path, float attackPerSeconds) where T : GunBase
    {
        var go = Prefab(path);
        // The Sprite child carries the rotation and renderer. The fxShoot child under it, at local
        // (0, 0.5), is both the shoot point and the host of the muzzle Animator.
        var sprite = Build.Go("Sprite", go.transform);
        var rotate = sprite.AddComponent<RotateGunSprite>();
        rotate.m_spriteRender = sprite.AddComponent<SpriteRenderer>();
        var fx = Build.Go("fxShoot", sprite.transform);
        At(fx.transform, 0, 0.5f, true);
        rotate.shootPoint = fx.transform;
        rotate.gunPositions = new GunPositionOptions[0];
        var weapon = go.AddComponent<T>();
        weapon.fxShoot = fx.AddComponent<Animator>();
        // The weapon and the rotator share the same SpriteRenderer.
        weapon.m_spriteRender = rotate.m_spriteRender;
        weapon.attackPerSeconds = attackPerSeconds;
        GamePlayData.Set(weapon, "rotateGun", rotate);
        // Fill runs before the caller's own assignments in Weapons, which then replace any
        // placeholder it put in those fields.
        Build.Fill(weapon);
        return weapon;
    }

    // ---------- Дом и забор по грейдам ----------

    static void Buildings()
    {
        // Sprite-only templates whose paths BuildScene loads grade by grade.
        for (int g = 0; g < GameConfig.countHomeGrades; g++)
        {
            Prefab("Homes/Grade_" + g).AddComponent<SpriteRenderer>();
        }
        for (int g = 0; g < GameConfig.countWallGrades; g++)
        {
            Prefab("Walls/Wall_" + g).AddComponent<SpriteRenderer>();
            Prefab("Walls/WallDestroyed_" + g).AddComponent<SpriteRenderer>();
        }
    }

    // ---------- Окно выбора оружия для слота ----------

    static void ChooseWeaponWindow()
    {
        var element = Build.Prefab("UI/SelectableWeaponElement");
        var selectable = Build.Add<SelectableWeaponElement>(element);
        selectable.colorDisabled = new Color(0.5f, 0.5f, 0.5f, 1);
        // Relies on Build.Add's Fill having put a placeholder in image_lock just above.
        selectable.image_lock.enabled = false;

        var go = Build.Prefab("Windows/UIChooseWeapon");
        var window = go.AddComponent<UIChooseWeapon>();
        window.weaponsConfig = s_Config;
        window.contentRoot = Build.Go("contentRoot", go.transform).transform;
        window.contentRoot.gameObject.AddComponent<GridLayoutGroup>();
        // The element template registered above becomes the window's prefabItem.
        window.prefabItem = element;
        Build.Fill(window);
    }

    // ---------- UI базы и боя ----------

    static GameObject UIMetaGamePrefab()
    {
        var go = Build.Prefab("UI/UIMetaGame");
        Build.Add<UIMetaGame>(go);
        Build.Add<TextMoneyCounter>(Build.Go("Coins", go.transform));
        Build.Add<TextResurrectionCounter>(Build.Go("Resurrections", go.transform));
        var level = Build.Go("SeasonAndLevel", go.transform);
        level.AddComponent<Text>();
        level.AddComponent<SeasonAndLevelNumber>();
        return go;
    }

    static GameObject UIGamePlayPrefab()
    {
        var go = Build.Prefab("UI/UIGamePlay");
        var ui = go.AddComponent<UIGamePlay>();
        // WallBar_HP is set before Fill, so Fill leaves it alone and creates placeholders only for
        // the other fields.
        ui.WallBar_HP = Build.Go("WallBar_HP", Build.Go("WallBar", go.transform).transform).AddComponent<Image>();
        // окно боя не закрывается альтернативной кнопкой
        Build.Fill(ui, Windows.alternativeClose);
        // Must follow Fill, which created the placeholder indicator.
        ui.indicatorManualShooting.enabled = false;

        var spellsObject = Build.Go("UISpells", go.transform);
        var spells = spellsObject.AddComponent<UISpells>();
        var list = new List<UISpellBase>();
        // Creates one button per spell id; spellsToPoint keeps only the point-placed ones, so Mine
        // appears in both arrays while Wind appears only in spells.
        foreach (var id in Enum.GetValues<ID_Spell>())
        {
            list.Add(SpellButton(id, spellsObject.transform));
        }
        spells.spells = list.ToArray();
        spells.spellsToPoint = list.Where(s => s is UISpellToPoint).ToArray();
        return go;
    }

    // кнопка заклинания в бою: перетаскиваемое на поле или действующее по нажатию
    static UISpellBase SpellButton(ID_Spell id, Transform parent)
    {
        string prefab;
        bool fromHouse = false;
        switch (id)
        {
            case ID_Spell.TNT:
            case ID_Spell.FireJar:
            case ID_Spell.Ball:
                prefab = "Spells/TNT";
                fromHouse = true;
                break;
            case ID_Spell.Mine:
                prefab = "Spells/Mine";
                break;
            case ID_Spell.Battery:
            case ID_Spell.Spikes:
                prefab = "Spells/Battery";
                break;
            case ID_Spell.LightingHit:
                prefab = "Spells/RainDrop";
                break;
            case ID_Spell.Wind:
                prefab = "Spells/Wind";
                break;
            case ID_Spell.Freeze:
                prefab = "Spells/Freeze";
                break;
            case ID_Spell.NuclearExplosion:
                prefab = "Spells/Nuke";
                break;
            default:
                prefab = "Spells/Rain";
                break;
        }
        // Derived from the chosen prefab path, so these literals must match the switch. Wind,
        // Freeze, Nuke and the default Rain act on the world, while the TNT, Mine, Battery and
        // RainDrop spells are placed at a point.
        bool toWorld = prefab == "Spells/Wind" || prefab == "Spells/Freeze" || prefab == "Spells/Nuke" || prefab == "Spells/Rain";
        var go = Build.Go(id.ToString(), parent);
        UISpellBase spell;
        if (toWorld)
        {
            var image = go.AddComponent<Image>();
            go.AddComponent<Button>().targetGraphic = image;
            spell = go.AddComponent<UISpellToWorld>();
            // Every world spell gets the same offset of (-3, -2).
            GamePlayData.Set(spell, "offsetSpawnPosition", new Vector2(-3, -2));
        }
        else
        {
            var toPoint = go.AddComponent<UISpellToPoint>();
            // Only TNT, FireJar and Ball launch from the house.
            toPoint.launchFromeHouse = fromHouse;
            toPoint.markDrag = Build.Go("markDrag", go.transform);
            toPoint.markDrag.AddComponent<SpriteRenderer>();
            toPoint.markDrag.SetActive(false);
            spell = toPoint;
        }
        spell.configBalance = s_Config;
        spell.idSpell = id;
        // The path must already be registered by Spells; every spell gets a reload time of 3.
        GamePlayData.Set(spell, "prefabImpact", s_Prefabs[prefab]);
        GamePlayData.Set(spell, "timeReload", 3f);
        // Fill runs last, after the config, id and prefab are set.
        Build.Fill(spell);
        return spell;
    }

    static GameObject UIHomePrefab()
    {
        var go = Build.Prefab("UI/UIHome");
        Build.Add<UIHome>(go);
        return go;
    }

    static GameObject UIWallPrefab()
    {
        var go = Build.Prefab("UI/UIWall");
        var ui = go.AddComponent<UIWall>();
        ui.priceOpen = GamePlayData.Price(GamePlayData.WallOpenPrice);
        // A method group: grade g comes from GamePlayData.WallGrade(g), for g from 0 to
        // countWallGrades - 1.
        ui.grades = Enumerable.Range(0, GameConfig.countWallGrades).Select(GamePlayData.WallGrade).ToArray();
        Build.Fill(ui);
        return go;
    }

    // мастерская
    static GameObject WorkshopPrefab()
    {
        var go = Build.Prefab("Base/Shop");
        At(go.transform, 14, -1);
        var shop = go.AddComponent<Shop>();
        // Creates one upgrade per grade, each with its price and its own Grade_g sprite child
        // under the workshop.
        shop.upgrades = Enumerable.Range(0, GameConfig.countShopGrades).Select(g => new Shop.ShopUpgrade
        {
            price = GamePlayData.Price(GamePlayData.ShopUpgradePrice(g)),
            gradeSpriteObj = SpriteObject("Grade_" + g, go.transform)
        }).ToArray();
        Build.Fill(shop);
        return go;
    }

    static GameObject FactoryPrefab()
    {
        // The car is a separate registered template; the factory keeps only its Animator.
        var car = Build.Prefab("Base/Car");
        var carAnimator = car.AddComponent<Animator>();

        var go = Build.Prefab("Base/Factory");
        At(go.transform, 20, -1);
        var factory = go.AddComponent<FactoryUI>();
        factory.upgrades = Enumerable.Range(0, GameConfig.countFactoryGrades).Select(g => new FactoryGrade
        {
            price = GamePlayData.Price(GamePlayData.FactoryUpgradePrice(g)),
            gradeSpriteObj = SpriteObject("Grade_" + g, go.transform)
        }).ToArray();
        factory.boxes = new BoxOfAlcohol[GameConfig.maxCountBoxes];
        for (int i = 0; i < factory.boxes.Length; i++)
        {
            var boxObject = Build.Go("Box_" + i, go.transform);
            // Boxes step 2 units to the right: box 0 sits at local (0, -2) and box 2 at (4, -2),
            // each with a buy-button anchor one unit above.
            At(boxObject.transform, 2 * i, -2, true);
            var box = boxObject.AddComponent<BoxOfAlcohol>();
            box.price = GamePlayData.Price(GamePlayData.BoxPrice(i));
            box.placeButtonBuy = At(Build.Go("placeButtonBuy", boxObject.transform), 0, 1, true);
            box.sprites = new[] { boxObject.AddComponent<SpriteRenderer>() };
            // Creates one bottle sprite child per GameConfig.AmountOfBox.
            box.bottels = Enumerable.Range(0, GameConfig.AmountOfBox).Select(n => SpriteObject("Bottle_" + n, boxObject.transform)).ToArray();
            factory.boxes[i] = box;
        }
        factory.prefabCar = carAnimator;
        factory.colorForNewBox = new Color(0.5f, 0.5f, 0.5f, 1);
        factory.deleyCarIn = 1;
        factory.deleyCarPot = 1;
        // цена коробки на кнопке покупки: после последней коробки кнопка скрыта вместе с ценой
        factory.buttonBuyBox = Scenes.Button(go, "buttonBuyBox");
        // The price text is a child of the buy button.
        factory.textPriceOfBox = Build.Go("textPriceOfBox", factory.buttonBuyBox.transform).AddComponent<Text>();
        Build.Fill(factory);
        return go;
    }

    // ---------- Задачи обучения ----------

    static void TutorialTasks()
    {
        foreach (var type in new[]
        {
            typeof(Task_Weapon_slot), typeof(Task_Instance_Any_Weapon), typeof(Task_Click_Shop), typeof(Task_Open_SpellTab),
            typeof(TaskClickUpgradeSpell), typeof(TaskClickAddSpell), typeof(Task_Select_Spell), typeof(Task_wait_Close_Shop),
            typeof(TaskWaitShowSecondPos), typeof(Task_Click_UpgradeShop), typeof(Task_Click_Shop2), typeof(Task_Click_Home),
            typeof(Task_Click_AddBox), typeof(Task_Click_SellBottles), typeof(Task_Click_UpFactory), typeof(Task_Click_Casino)
        })
        {
            // Each type gets a template at "Tutorial/" plus its class name, for example
            // "Tutorial/Task_Click_Shop".
            var task = (TutorialTaskBase)Prefab("Tutorial/" + type.Name).AddComponent(type);
            // задачи в окнах, пока ждут, закрывают кнопки базы за окном
            task.useDisableAllButtons = !(task is TutorialClickButton);
            Build.Fill(task);
        }

        var play = Prefab("Tutorial/Task_Click_Play");
        // Task_Click_Play is built without setting useDisableAllButtons.
        Build.Add<Task_Click_Play>(play);

        foreach (var path in new[] { "Tutorial/Task_Click_Upgrade", "Tutorial/Task_Click_Upgrade2" })
        {
            var go = Prefab(path);
            // The path suffix picks the class: "Tutorial/Task_Click_Upgrade2" gets
            // Task_Click_Upgrade2 and the other path gets Task_Click_Upgrade; both disable all
            // buttons.
            TutorialTaskBase task = path.EndsWith("2") ? go.AddComponent<Task_Click_Upgrade2>() : go.AddComponent<Task_Click_Upgrade>();
            task.useDisableAllButtons = true;
            Build.Fill(task);
        }

        var empty = Build.Add<Task_Empty>(Prefab("Tutorial/Task_Empty"));
        empty.useDisableAllButtons = true;

        var clownTask = Build.Add<Task_Kill_Clown>(Prefab("Tutorial/Task_Kill_Clown"));
        clownTask.prefabClown = s_Prefabs["Zombies/Zombie_Clown"];
        // placeSpawn is the placeholder Transform that Fill created in Build.Add; it is moved to
        // world (-6, -2).
        At(clownTask.placeSpawn, -6, -2);

        var spellTask = Prefab("Tutorial/Task_Apply_Spell").AddComponent<Task_Apply_Spell>();
        spellTask.prefabZombie = s_Prefabs["Zombies/Zombie_Melee"];
        // Creates two spawn places at world (-3, -2.5) and (-3, -1.5), set before Fill runs.
        spellTask.placeSpawnZombie = new[] { -2.5f, -1.5f }.Select(y => At(Build.Go("placeSpawnZombie", spellTask.transform), -3, y)).ToArray();
        spellTask.deleyStartAnim = 1;
        Build.Fill(spellTask);
    }

    // ---------- Помощники ----------

    static GameObject Prefab(string path)
    {
        var go = Build.Prefab(path);
        // Registering the same path again replaces the earlier dictionary entry.
        s_Prefabs[path] = go;
        return go;
    }

    static T Load<T>(T data, string path) where T : LoadedPrefab
    {
        GamePlayData.Set(data, "path", path);
        return data;
    }

    static Transform At(GameObject go, float x, float y, bool local = false)
    {
        return At(go.transform, x, y, local);
    }

    /// <summary>
    /// With local true, the position is set relative to the parent; otherwise it is a world
    /// position. In both cases z is 0.
    /// </summary>
    static Transform At(Transform t, float x, float y, bool local = false)
    {
        if (local)
        {
            t.localPosition = new Vector3(x, y, 0);
        }
        else
        {
            t.position = new Vector3(x, y, 0);
        }
        return t;
    }

    static Collider2D Collider(GameObject go, float radius)
    {
        var collider = go.AddComponent<Collider2D>();
        collider.radius = radius;
        return collider;
    }

    static GameObject SpriteObject(string name, Transform parent)
    {
        var go = Build.Go(name, parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    public static Sprite Icon(string name)
    {
        // A placeholder sprite that carries only its name.
        return new Sprite { name = name };
    }
}
