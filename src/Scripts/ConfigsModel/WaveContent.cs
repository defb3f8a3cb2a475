/*
 * One wave entry: a zombie type and a configured count. Reset copies the count into currentCount.
 * The name label looks like "Type (3)".
 */
using System;
using UnityEngine;

[Serializable]
public class WaveContent
{
    [HideInInspector]
    public string name;
    public ID_Zombie type;
    [SerializeField]
    private int count = 1;
    [HideInInspector]
    public int currentCount;


    public void Reset()
    {
        currentCount = count;
    }
    
    public void UpdateIncludedZombiesNames()
    {
        name = $"{type.ToString()} ({count.ToString()})";
    }
}
