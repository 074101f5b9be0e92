/*
 * Marks a pin as knocked the first time it tilts, adds one to the running ball score and raises
 * BottleDown with its index.
 */
using UnityEngine;
/// <summary>
/// 管理球瓶脚本
/// </summary>
public class Bowl : MonoBehaviour
{
    public int index;
    public bool isScore;
    void Start()
    {
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        if (!isScore)
        {
            // A quaternion x or z above 0.3 means a tilt of about 35 degrees.
            if ( Mathf.Abs(transform.localRotation.x) > 0.3f || Mathf.Abs(transform.localRotation.z) > 0.3f)
            {
                isScore = true;
                GameManage.Instance.tempScore++;
                EventsManage.GetInstance().TriggerEvent(EventsKey.BottleDown, index);
            }
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Ball")
        {
        }
    }
}
