using UnityEngine;
/// <summary>
/// Serializable so Unity can store the per-level program array as a field of other objects.
/// </summary>
[System.Serializable]
public struct SeasonProgramsSpawn
{
    //массив программ для каждого уровня
    public ConfigSpawnProgram[] programsOfSpawn;
}
