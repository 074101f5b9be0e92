using UnityEngine;

/// <summary>
/// The help animations of a game scene, its children "Help" (swipe up to throw) and "Phone" (tilt
/// to steer): each is shown while it plays and hidden when stopped.
/// </summary>
public class GameHelp : MonoBehaviour
{
    public static GameHelp instance;

    private GameObject help;
    private GameObject phone;

    void Awake()
    {
        instance = this;
        help = transform.Find("Help").gameObject;
        phone = transform.Find("Phone").gameObject;
    }

    public void PlayHelpArmature()
    {
        Play(help);
    }

    public void StopHelpArmature()
    {
        help.SetActive(false);
    }

    public void PlayPhoneArmature()
    {
        Play(phone);
    }

    public void StopPhoneArmature()
    {
        phone.SetActive(false);
    }

    void Play(GameObject armature)
    {
        armature.SetActive(true);
        DragonAnimManage.GetInstance().PlayAnimation(armature, "newAnimation");
    }
}
