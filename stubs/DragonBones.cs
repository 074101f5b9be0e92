// Stand-in for the DragonBones armature component (DragonBones.UnityArmatureComponent and its
// Animation): only the members the game calls. Nothing is drawn, so playing does nothing.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation = new Animation();
    }

    public class Animation
    {
        public void Play(string animationName) { }
    }
}
