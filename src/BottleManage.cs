/*
 * Keeps a pin set ready for reuse. Awake records each pin's starting local position. While the set
 * is enabled, the BottleClear event hides knocked pins and BottleReset puts standing ones back.
 */
using UnityEngine;

public class BottleManage : MonoBehaviour
{
    public GameObject[] bottles;
    Vector3 defaultRotation = Vector3.zero;
    /// <summary>
    /// Starting positions under the pin set, captured once in Awake, indexed the same as bottles.
    /// </summary>
    private Vector3[] bottlesDefaultVector;
    void Awake()
    {
        Init();
    }


    private void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleClear, ClearDownBottle);
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleReset, ResetSurplus);
    }

    private void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleClear, ClearDownBottle);
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleReset, ResetSurplus);
    }

    void Start()
    {
    }

    void Update()
    {

    }
    void Init()
    {
        bottlesDefaultVector = new Vector3[bottles.Length];
        for (int i = 0; i < bottles.Length; i++)
        {
            bottlesDefaultVector[i] = bottles[i].transform.localPosition;
        }
    }

    void ClearDownBottle(object data)
    {
        foreach (GameObject temp in bottles)
        {
            // Knocked pins are those whose Bowl has set isScore, so every pin needs a Bowl
            // component.
            if (temp.GetComponent<Bowl>().isScore)
            {
                temp.SetActive(false);
            }
        }
    }

    void ResetSurplus(object data)
    {
        for( int i = 0;  i < bottles.Length; i++)
        {
            // Only standing pins are moved back, to their recorded position with zero rotation,
            // which undoes nudges from a ball that did not topple them.
            if (!bottles[i].GetComponent<Bowl>().isScore)
            {
                bottles[i].transform.localPosition = bottlesDefaultVector[i];
                bottles[i].transform.localRotation = Quaternion.Euler(defaultRotation);
            }
        }
    }
}
