/*
 * Runs a free-coins button: while GlobalVariable.isFreeReward is false it shows the formatted
 * rewardTime countdown, and once the flag turns true it enables the button. Pressing it requests a
 * video ad tagged "FreeReward". The FreeCoinsReset event disables the button and restarts the
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeReward : MonoBehaviour {

    public Text freeCoinsTime;

    bool isReady = true;
    void Start()
    {
        gameObject.GetComponent<Button>().interactable = false;

    }
	
	// Update is called once per frame
	void Update () {

        if (!GlobalVariable.isFreeReward)
        {

            freeCoinsTime.text = Utils.GetFormatTime(GlobalVariable.rewardTime);
        }
        else
        {
           
            // isReady makes the enable-and-relabel step run once per reset instead of every frame.
            if (isReady)
            {
                gameObject.GetComponent<Button>().interactable = true;
                freeCoinsTime.text = "Free coins";
                isReady = false;
            }
        }
		
	}

    void OnEnable()
    {
        // OnDisable detaches this handler, so it only receives resets while the object is active.
        EventsManage.GetInstance().AttachEvent(EventsKey.FreeCoinsReset, FreeCoinsReset);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.FreeCoinsReset, FreeCoinsReset);
    }

    public void ShowVideo()
    {
        GlobalVariable.isVideoReward = true;
        GlobalVariable.videoRewardString = "FreeReward";
        FunctionInterface.ShowVideoAD();
    }
  
    void FreeCoinsReset(object data)
    {

        gameObject.GetComponent<Button>().interactable = false;
        GlobalVariable.rewardTime = 3*60;
        GlobalVariable.isFreeReward = false;
        // Lets Update enable the button again the next time the flag turns true.
        isReady = true;
    }
}
