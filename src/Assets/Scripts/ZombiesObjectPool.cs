/*
 * Keeps one ObjectPool<Zombie> per zombie type. Each pool is built on first request from the
 * prefab that ResourcesLoader returns for that type, and all pools share one parent container.
 * Create takes an instance from its type's pool, calls Setup with this pool object, and moves the
 * instance to the spawn point. Release returns an instance to the pool matching its zombieType.
 * Dispose disposes every pool and destroys the container.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombiesObjectPool
{
    private Transform m_PoolContainer;

    private Dictionary<ID_Zombie, ZombiePool> m_ZombiesPool = new Dictionary<ID_Zombie, ZombiePool>();

    /// <summary>
    /// The container object is created on first access and created again if it has been destroyed,
    /// because a destroyed Transform compares equal to null in Unity.
    /// </summary>
    private Transform container
    {
        get
        {
            if (m_PoolContainer == null)
            {
                var container = new GameObject("ZombiesPool");
                m_PoolContainer = container.transform;
            }
            return m_PoolContainer;
        }
    }

    private class ZombiePool : ObjectPool<Zombie> { }

    public Zombie Create(ID_Zombie _zombieType, PointSpawnConfig _point)
    {
        var pool = GetZombiePool(_zombieType);
        var zombie = pool.Create();
        zombie.Setup(_zombieType, this);

        // The instance is placed at the spawn point's position and rotation after Setup runs.
        var transform = zombie.transform;
        transform.position = _point.point.position;
        transform.rotation = _point.point.rotation;
        return zombie;
    }

    public void Release(Zombie _zombieInstance)
    {
        var pool = GetZombiePool(_zombieInstance.zombieType);
        pool.Release(_zombieInstance);
    }

    private ZombiePool GetZombiePool(ID_Zombie _zombieType)
    {
        // If the prefab or its Zombie component is missing, this logs an error and returns null
        // without caching anything. The next request for that type then tries to load it again.
        if (!m_ZombiesPool.ContainsKey(_zombieType))
        {
            // Create pool
            var zombiePrefab = ResourcesLoader.instance.LoadZombiePrefabByType(_zombieType);
            if (zombiePrefab == null)
            {
                Debug.LogError("Fail to load zombie prefab: " + _zombieType);
                return null;
            }


            var zombieScript = zombiePrefab.GetComponent<Zombie>();
            if (zombieScript == null)
            {
                Debug.LogError("It's not a zombie prefab: " + zombiePrefab.name);
                return null;
            }

            ZombiePool pool = new ZombiePool();
            pool.Setup(zombieScript, container);

            // Pool save
            m_ZombiesPool.Add(_zombieType, pool);
            return pool;
        }
        else
        {
            // Get pool
            return m_ZombiesPool[_zombieType];
        }
    }

    public void Dispose()
    {
        foreach(KeyValuePair<ID_Zombie, ZombiePool> kv in m_ZombiesPool)
        {
            kv.Value.Dispose();
        }
        // After clearing, a later Create builds new pools, and the container property makes a new
        // parent object.
        m_ZombiesPool.Clear();

        if (m_PoolContainer)
        {
            Object.Destroy(m_PoolContainer.gameObject);
        }
    }
}
