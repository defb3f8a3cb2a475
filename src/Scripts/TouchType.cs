/*
 * Phases of a touch: begin, move and end, valued 0 to 2.
 */
using UnityEngine;

public enum TouchType
{
    TOUCH_BEGIN,
    TOUCH_MOVE,
    TOUCH_END
}
