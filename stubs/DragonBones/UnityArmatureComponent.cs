// Stand-in for DragonBones' UnityArmatureComponent: sorting order and the last played animation (fixed short duration), nothing drawn.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public int sortingOrder;

        public Animation animation { get; } = new Animation();
    }

    public class Animation
    {
        public AnimationState lastAnimationState { get; private set; }

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            // The name, play count and time are ignored, and each state reports a fixed 0.5 s
            // duration.
            lastAnimationState = new AnimationState();
            return lastAnimationState;
        }

        public AnimationState GotoAndPlayByTime(string animationName, float time = 0, int playTimes = -1)
        {
            return Play(animationName, playTimes);
        }
    }

    public class AnimationState
    {
        public float _duration = 0.5f;
    }
}
