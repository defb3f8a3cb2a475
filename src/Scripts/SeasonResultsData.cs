/*
 * Holds the star count for each level of one season, editable in the Inspector.
 */
using UnityEngine;
[System.Serializable]
public struct SeasonResultsData
{
    [Tooltip("Звезды полученные в результаты прохождения уровней, размер массива должен соответствавать количеству уровней в сезонах")]
    [Range(-1, 3)]
    public int[] countStars;
}
