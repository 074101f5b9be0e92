/*
 * Turns bottle images off one at a time and back on together, driven by two events. BottleDown
 * sets the image at the index it is given to bottleOff. BottleRestAll sets every image to
 * bottleOn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bottle : MonoBehaviour
{
    public Sprite bottleOff;
    public Sprite bottleOn;
    public Image[] bottleImage;

    /// <summary>
    /// Handlers are attached only while the object is enabled, so a disabled object reacts to
    /// neither event.
    /// </summary>
    private void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleDown, BottleDown);
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleRestAll, BottleReset);
    }

    private void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleDown, BottleDown);
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleRestAll, BottleReset);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void BottleReset(object data)
    {
        foreach (Image image in bottleImage)
        {
            image.sprite = bottleOn;
        }
    }

    void BottleDown(object data)
    {
        // data must be a boxed int within bottleImage's bounds, or the cast or the index throws.
        bottleImage[(int)data].sprite = bottleOff;
    }
}
