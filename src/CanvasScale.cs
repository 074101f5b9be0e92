using UnityEngine;
using UnityEngine.UI;

public class CanvasScale : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Applied once at start, so later changes to GlobalVariable.scaleWidthOrHeight are not
        // picked up; 0 matches width, 1 matches height.
        this.GetComponent<CanvasScaler>().matchWidthOrHeight = GlobalVariable.scaleWidthOrHeight;
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
