/*
 * Central dialog switcher that listens for ShowDialog and CloseDialog while enabled. ShowDialog
 * shows the black backdrop, activates the dialog named by the event string and tweens its scale to
 * 1 over 0.2 seconds. CloseDialog tweens the given dialog to scale 0, deactivates it, and hides
 * the backdrop unless the battle pass preview is still active. Because closing leaves dialogs at
 * scale 0, the next show grows them in from nothing.
 */
using UnityEngine;
using DG.Tweening;

public class DialogBase : MonoBehaviour {
    public GameObject blackBlock;
    public GameObject chmpionship;
    public GameObject checkIn;
    public GameObject levelUp;
    public GameObject result;
    public GameObject setting;
    public GameObject exitMatching;
    public GameObject battlePass;
    public GameObject battlePassPreview;
    public GameObject trial;


    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.ShowDialog, ShowDialog);
        EventsManage.GetInstance().AttachEvent(EventsKey.CloseDialog, CloseDialog);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.ShowDialog, ShowDialog);
        EventsManage.GetInstance().DetachEvent(EventsKey.CloseDialog, CloseDialog);
    }

    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void ShowDialog(object data)
    {
        blackBlock.SetActive(true);
        // An unrecognised name still shows the backdrop but activates no dialog.
        switch (data.ToString())
        {
            case "ChampionshipsShow":
                chmpionship.SetActive(true);
                chmpionship.transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                break;
            case "CheckInShow":
                checkIn.SetActive(true);
                checkIn.transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                break;
            case "levelUp":
                levelUp.SetActive(true);
                // The level-up dialog is set to full scale at once rather than tweened.
                levelUp.transform.localScale = Vector3.one;
                break;
            case "Result":
                result.SetActive(true);
                result.transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                break;
            case "Setting":
                setting.SetActive(true);
                setting.transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                break;
            case "ExitMatching":
                exitMatching.SetActive(true);
                exitMatching.transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                break;
            case "BattlePass":
                battlePass.SetActive(true);
                // Init is called after SetActive, so the dialog's objects are active when it
                // builds its content.
                battlePass.GetComponent<BattlePassDialog>().Init();
                battlePass.transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                break;
            case "BattlePassPreview":
                battlePassPreview.SetActive(true);
                battlePassPreview.transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                break;
            case "Trial":
                trial.SetActive(true);
                trial.transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                break;
        }
    }
    void CloseDialog(object data)
    {
        // The event data must be the dialog's GameObject; it is deactivated only after the shrink
        // tween completes.
        GameObject dialog = data as GameObject;
        dialog.transform.DOScale(0, 0.2f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            dialog.SetActive(false);
            // Keeps the backdrop behind the preview when the preview is open while another dialog
            // closes.
            if (!battlePassPreview.activeInHierarchy)
            {
                blackBlock.SetActive(false);
            }
        });
    }
}
