/*
 * Level-up popup: on enable the title bounces in after a 0.3 second delay, then the star, icon and
 * OK button appear with a coin reward of (level − 1) × 100; level 5 gives 400. OK sends that
 * amount as a CA tip and closes. OnDisable hides the parts and zeroes the title scale so the next
 * enable replays the animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelUpDialog : MonoBehaviour {
    public Transform title;
    public GameObject star;
    public GameObject icon;
    public GameObject okBtn;

    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
	
    }

    void OnEnable()
    {
        title.DOScale(1, 0.3f).SetEase(Ease.OutBounce).SetDelay(0.3f).OnComplete(() =>
        {
            star.SetActive(true);
            icon.SetActive(true);
            icon.transform.Find("Text").GetComponent<Text>().text = "+" + (GlobalVariable.currentPlayer.playerLv - 1) * 100;
            okBtn.SetActive(true);
        });
    }

    public void OK()
    {
        // The amount is recomputed from the current level, so it matches the shown value only if
        // the level has not changed since.
        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CA|" + (GlobalVariable.currentPlayer.playerLv - 1) * 100);
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);
    }

    void OnDisable()
    {
        star.SetActive(false);
        icon.SetActive(false);
        okBtn.SetActive(false);
        title.localScale = Vector3.zero;
    }
}
