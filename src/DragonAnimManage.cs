using UnityEngine;

/// <summary>
/// Plays the animations of DragonBones armatures.
/// </summary>
public class DragonAnimManage
{
    private static readonly DragonAnimManage instance = new DragonAnimManage();

    public static DragonAnimManage GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Plays the named animation of the armature on obj.
    /// </summary>
    public void PlayAnimation(GameObject obj, string name)
    {
        obj.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play(name);
    }
}
