/*
 * Six resource identifiers, Res_0 to Res_5, valued 0 through 5.
 */
using UnityEngine;

public enum ID_Resource
{
    Res_0,
    Res_1,
    Res_2,
    Res_3,
    Res_4,
    Res_5
}
