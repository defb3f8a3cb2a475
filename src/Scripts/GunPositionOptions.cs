/*
 * Serializable settings for one gun placement: angle limits, local transform and sprite.
 */
using UnityEngine;
[System.Serializable]
public struct GunPositionOptions
{
    public string mame;
    public float minAngle;
    public float maxAngle;
    public Vector2 localPos;
    public Vector3 localEulerAngles;
    public Sprite sprite;
}
