/*
 * Spawns random prefabs on a timer inside a rectangle around BG: a coroutine started in OnEnable
 * waits one interval, then Spawn tries up to five random points and instantiates at the first one
 * with no maskEnemy collider within radius 1. Each spawned object is destroyed after lifeTimeEnemy
 * seconds, and disabling stops the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SpawnerSnow : MonoBehaviour
{
    public GameObject[] prefabsEnemy;
    public Transform BG;
    public Vector2 offset;
    public Vector2 spawnAreaSize;
    public float lifeTimeEnemy = 5;
    public float spawnPerSeconds = 1;
    float deleyOneSpawn;
    public LayerMask maskEnemy;

    GameObject randomPrefab
    {
        get { return prefabsEnemy[UnityEngine.Random.Range(0,prefabsEnemy.Length)]; }
    }

    void Awake()
    {
        // Computed once, e.g. spawnPerSeconds 2 gives 0.5 seconds; later edits to spawnPerSeconds
        // are not picked up.
        deleyOneSpawn = 1 / spawnPerSeconds;
    }

    void OnEnable()
    {
        StartCoroutine(ProgrammSpawn());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void Spawn()
    {
        for (int i = 0; i < 5; i++)
        {
            Vector2 randomIn = new Vector2(UnityEngine.Random.Range(-spawnAreaSize.x, spawnAreaSize.x), UnityEngine.Random.Range(-spawnAreaSize.y, spawnAreaSize.y));
            Vector2 spawnPos  =(Vector2)BG.position + offset + randomIn;
            Collider2D col = Physics2D.OverlapCircle( spawnPos,1, maskEnemy);
            if (!col)
            {
                GameObject obj = Instantiate(randomPrefab, spawnPos, Quaternion.identity);
                Destroy(obj, lifeTimeEnemy);
                break;
            }
        }
    }

    IEnumerator ProgrammSpawn()
    {
        while (true)
        {
            yield return new WaitForSeconds(deleyOneSpawn);
            Spawn();
        }
    }
}
