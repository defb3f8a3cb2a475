using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Зомби сцены, на которых нацеливается оружие
/// </summary>
[DefaultExecutionOrder(-100)]
public class SceneObjectsRegistry : MonoBehaviour
{
    public static SceneObjectsRegistry instance;

    public static event Action<int> OnChangeCountZombie;

    public List<Zombie> zombies { get; } = new List<Zombie>();

    void Awake()
    {
        instance = this;
    }

    public void Add(Zombie zombie)
    {
        zombies.Add(zombie);
        ChangeCountZombie();
    }

    public void Remove(Zombie zombie)
    {
        if (zombies.Remove(zombie))
            ChangeCountZombie();
    }

    // убрать всех зомби, снаряды и бонусы боя; без события о числе зомби: бой уже закончен, новой победы нет
    public void ClearScene()
    {
        foreach (Zombie zombie in FindObjectsOfType<Zombie>())
            Destroy(zombie.gameObject);
        foreach (Zombie_Bonus zombie in Zombie_Bonus.allZombies.ToArray())
            Destroy(zombie.gameObject);
        foreach (Projectile projectile in FindObjectsOfType<Projectile>())
            Destroy(projectile.gameObject);
        foreach (BonusItem bonus in FindObjectsOfType<BonusItem>())
            Destroy(bonus.gameObject);

        zombies.Clear();
    }

    void ChangeCountZombie()
    {
        if (OnChangeCountZombie != null)
            OnChangeCountZombie(zombies.Count);
    }
}
