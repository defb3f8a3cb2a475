/*
 * Runs level spawning: the Spawner singleton picks the ConfigSpawnProgram for the saved season and
 * level, hands it the spawn points and runs its waves one after another as nested coroutines. When
 * the waves finish it disposes the pool, unloads zombie resources and raises OnCompleteWork. Each
 * Wave spawns its zombie packs at evenly spaced times, drawing a random remaining type and a
 * random point. Before play, idle example zombies can be placed on every point, which also records
 * the level's zombie types that are unloaded at the end. The Spawner also builds the playable
 * rectangle from the points and clamps positions to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Running before default-order scripts lets Awake set instance and gamePlayRect before other
/// scripts' Awake can read them.
/// </summary>
[DefaultExecutionOrder(-10)]
public class Spawner : MonoBehaviour {

    [SerializeField]
    private SeasonProgramsSpawn[] seasonsProgramsSpawn;

    public PointSpawnConfig[] points;
    List<ID_Zombie> idsZombieInLevel = new List<ID_Zombie> ();
    public Rect gamePlayRect;
    public bool showGamePlayArea;

    private float timeStartSpawn;
    private float fullDurationSpawn;

    public static Spawner instance;

    private ZombiesObjectPool m_ZombiesObjectPool = new ZombiesObjectPool ();

    public event Action OnCompleteWork;

    /// <summary>
    /// Дланна в процентах от 0 до 1
    /// </summary>
    public float ProgressSpawnProgramm {
        // Elapsed time over the summed wave times, e.g. started at 10 s with 40 s total, at 30 s
        // gives 0.5; wave delays and paused time are not in the total, and the value is not
        // clamped, so it can pass 1.
        get {
            float current = Time.time - timeStartSpawn;
            return current / fullDurationSpawn;
        }
    }

    public bool IsPaused {
        set { currentSpawnProgram.IsPaused = value; }
    }

    private ConfigSpawnProgram currentSpawnProgram {
        // Looked up afresh on each access, so changing the saved season or level switches which
        // program every later call uses.
        get {
            var userSaves = UserSaves.instance;
            SeasonProgramsSpawn selectedSeason = seasonsProgramsSpawn[userSaves.IndexSelectedSeason];
            return selectedSeason.programsOfSpawn[userSaves.IndexSelectedLevel];
        }
    }

    private void Awake () {
        instance = this;
        // MakeGameArea uses LINQ Min and Max over points, which throw on an empty array, so points
        // needs at least one entry.
        gamePlayRect = MakeGameArea ();
    }

    private void OnDrawGizmosSelected () {
        if (showGamePlayArea) {
            Rect area = MakeGameArea ();
            Gizmos.color = Color.red;
            Gizmos.DrawCube (area.center, area.size);
        }
    }

    public void StartProgrammSpawn () {
        // Stopping earlier coroutines keeps a restart from running two programs together.
        StopAllCoroutines ();
        timeStartSpawn = Time.time;
        fullDurationSpawn = currentSpawnProgram.fullDurationSpawn;
        // Points must reach the waves before the coroutine starts, because each spawn picks from
        // Wave.points.
        currentSpawnProgram.SetupPoints (points);
        StartCoroutine (ProgrammSpawn ());
    }

    IEnumerator ProgrammSpawn () {
        var waves = currentSpawnProgram.waves;

        foreach (Wave wave in waves) {
            // Yielding the wave's enumerator runs it to completion, including its trailing delay,
            // before the next wave starts.
            yield return wave.ProgrammSpawn (m_ZombiesObjectPool);
            Debug.Log ("OnCompleteWave");
        }

        m_ZombiesObjectPool.Dispose ();
        // idsZombieInLevel is filled by CreateExampleteZombies, so the unloaded types are the ones
        // collected there.
        ResourcesLoader.instance.ClearLoadedZombie (idsZombieInLevel);

        OnCompleteWork?.Invoke ();
    }

    List<GameObject> zombieForExample = new List<GameObject> ();

    internal void CreateExampleteZombies () {
        zombieForExample.Clear ();
        // The level's distinct types are gathered first and points are then filled round-robin,
        // e.g. 5 points and 2 types give types 0,1,0,1,0; this needs at least one type in the
        // waves.
        currentSpawnProgram.GetAllIDS_Of_Zombie_InWaves (idsZombieInLevel);
        for (int i = 0; i < points.Length; i++) {
            ID_Zombie id = idsZombieInLevel[i % idsZombieInLevel.Count];

            var newZombie = ExecuteSpawnMob (id, points[i]);
            zombieForExample.Add (newZombie);
        }
    }
    internal void DeleteExampleteZombies () {
        for (int i = 0; i < zombieForExample.Count; i++) {
            Destroy (zombieForExample[i]);
        }
    }
    static GameObject ExecuteSpawnMob (ID_Zombie type, PointSpawnConfig point) {
        Vector3 spawnPosition = point.point.position;
        spawnPosition.x += UnityEngine.Random.Range (-1f, 0f);
        GameObject prefab = ResourcesLoader.instance.LoadZombiePrefabByType (type);
        GameObject mobObj = Instantiate (prefab, spawnPosition, point.point.transform.rotation);

        // setup BaseZombie
        Zombie mob = mobObj.GetComponent<Zombie> ();
        // The Zombie behaviour is disabled and its speed zeroed so the example stands still in
        // Idle rather than walking.
        if (mob != null) {
            mob.enabled = false;
            mob.State = ZombieState.Idle;
            mob.speed = 0;
        }

        // setup ZombieBonus
        Zombie_Bonus mobBonus = mobObj.GetComponent<Zombie_Bonus> ();
        if (mobBonus != null) {
            mobBonus.speed = 0;
        }

        var armature = mobObj.GetComponentInChildren<UnityArmatureComponent>();
        armature.sortingOrder = point.orderInLayer;
        armature.animation.Play ("Idle");

        return mobObj;
    }
    public float GetClampedPosY (float y) {
        return Mathf.Clamp (y, gamePlayRect.min.y, gamePlayRect.max.y);
    }

    public Vector2 GetClampedPos (Vector2 pos) {
        var min = gamePlayRect.min;
        var max = gamePlayRect.max;
        return new Vector2 (Mathf.Clamp (pos.x, min.x, max.x), Mathf.Clamp (pos.y, min.y, max.y));
    }

    float DistanceOneAxis (float first, float second) {
        return (first > second) ? first - second : second - first;
    }

    public bool ContainsPosInGameArea (Vector2 pos) {
        return gamePlayRect.Contains (pos);
    }

    Rect MakeGameArea () {
        // The rect spans the points' y range plus 2 units above, and from the leftmost point to
        // the home line's x at the lowest y; e.g. point ys 0 and 3 give minY 0, maxY 5 and height
        // 5.
        float minY = points.Min ((a) => a.point.position.y);
        float maxY = points.Max ((a) => a.point.position.y) + 2f;

        float minX = points.Min ((a) => a.point.position.x);
        float maxX = GamePlayManager.Get_X_Pos_on_Line_OF_Home (minY);

        float height = maxY - minY;
        float width = maxX - minX;
        Rect result = new Rect (minX, minY, width, height);
        return result;
    }
}

[Serializable]
public class Wave {
    public string name;
    public WaveContent[] zombies;

    public float time = 5f;
    public float deleyToNextWave = 2f;

    List<WaveContent> m_RemainingZombiesBuffer = new List<WaveContent> ();

    public bool isPaused { get; set; }

    public PointSpawnConfig[] points { get; set; }

    public IEnumerator ProgrammSpawn (ZombiesObjectPool _zombiesObjectPool) {
        int allZombiesCount = 0;
        foreach (var zombiePack in zombies) {
            zombiePack.Reset ();
            allZombiesCount += zombiePack.currentCount;
        }
        // E.g. packs of 3 and 2 with time 5 give 5 spawns 1 s apart; the wait comes before each
        // spawn, so the last lands at 5 s, followed by deleyToNextWave.
        float oneStepTime = time / allZombiesCount;

        for (int i = 0; i < allZombiesCount; i++) {
            yield return new WaitForSeconds (oneStepTime);

            // While paused the loop waits frame by frame, and the pending spawn follows as soon as
            // pausing ends.
            while (isPaused) {
                yield return new WaitForEndOfFrame ();
            }
            ExecuteSpawnMob (_zombiesObjectPool);
        }
        yield return new WaitForSeconds (deleyToNextWave);
    }

    void ExecuteSpawnMob (ZombiesObjectPool _zombiesObjectPool) {
        ID_Zombie type = GetRandomZombie ();
        PointSpawnConfig point = GetRandomPoint ();
        GameObject prefab = ResourcesLoader.instance.LoadZombiePrefabByType (type);
        GameObject mobObj = UnityEngine.Object.Instantiate (prefab, point.point.position, point.point.rotation);

        var armature = mobObj.GetComponentInChildren<UnityArmatureComponent>();
        armature.sortingOrder = point.orderInLayer;
    }

    ID_Zombie GetRandomZombie () {
        m_RemainingZombiesBuffer.Clear ();
        foreach (WaveContent zombie in zombies) {
            if (zombie.currentCount > 0) {
                m_RemainingZombiesBuffer.Add (zombie);
            }
        }
        // Picks uniformly among packs that still have zombies, not weighted by their remaining
        // counts; one always remains because allZombiesCount was summed from the same packs.
        int randomIndexZombieType = UnityEngine.Random.Range (0, m_RemainingZombiesBuffer.Count);
        WaveContent selectedZombie = m_RemainingZombiesBuffer[randomIndexZombieType];
        selectedZombie.currentCount--;

        return selectedZombie.type;
    }

    PointSpawnConfig GetRandomPoint () {
        int randomPoint = UnityEngine.Random.Range (0, points.Length);
        return points[randomPoint];
    }
}

[Serializable]
public class PointSpawnConfig {
    public Transform point;
    public int orderInLayer;
}

[CreateAssetMenu (fileName = "ConfigSpawnProgram", menuName = "ZombieRancho/SpawnProgram")]
public sealed class ConfigSpawnProgram : ScriptableObject {
    public Wave[] waves = new Wave[0];

    public bool IsPaused { set { foreach (Wave wave in waves) wave.isPaused = value; } }

    public float fullDurationSpawn {
        get {
            float sum = 0;
            foreach (var wave in waves) {
                sum += wave.time;
            }
            return sum;
        }
    }

    public void SetupPoints (PointSpawnConfig[] points) {
        foreach (Wave wave in waves) wave.points = points;
    }
    
    /// <summary>
    /// Clears the list first, then adds each type once in first-seen order.
    /// </summary>
    public void GetAllIDS_Of_Zombie_InWaves (List<ID_Zombie> zombieIds) {
        zombieIds.Clear ();
        foreach (var wave in waves) {
            foreach (var zombieWave in wave.zombies) {
                var id = zombieWave.type;
                if (!zombieIds.Contains (id)) {
                    zombieIds.Add (id);
                }
            }
        }
    }
}
