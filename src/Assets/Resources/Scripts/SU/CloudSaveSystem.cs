/*
 * Declares an empty class that holds no state or behavior.
 */
using UnityEngine;

public class CloudSaveSystem
{
}
