// Stand-in for the DragonBones armature component (DragonBones.UnityArmatureComponent and its
// Animation): only the members the game calls. Playing records the animation's name.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation = new Animation();
    }

    public class Animation
    {
        /// <summary>Name of the last animation played; null before any.</summary>
        public string lastAnimationName;
        public bool isPlaying;

        /// <summary>playTimes -1 uses the animation's own count, 0 loops forever.</summary>
        public void Play(string animationName, int playTimes = -1)
        {
            lastAnimationName = animationName;
            isPlaying = true;
        }
    }
}
