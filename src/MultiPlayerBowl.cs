using UnityEngine;

/// <summary>
/// A pin of the LAN match, counted like Bowl: once, when it tilts past 0.3 in x or z, into
/// MultiPlayerManage's tempScore.
/// </summary>
public class MultiPlayerBowl : MonoBehaviour
{
    public int index;
    public bool isScore;

    void FixedUpdate()
    {
        if (!isScore)
        {
            if (Mathf.Abs(transform.localRotation.x) > 0.3f || Mathf.Abs(transform.localRotation.z) > 0.3f)
            {
                isScore = true;
                MultiPlayerManage.Instance.tempScore++;
                EventsManage.GetInstance().TriggerEvent(EventsKey.BottleDown, index);
            }
        }
    }
}
