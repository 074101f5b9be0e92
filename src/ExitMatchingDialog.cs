/*
 * Confirms leaving matchmaking: StopMatching calls ExitMatching on the competition or championship
 * view, whichever is active, then closes this dialog; Close only closes it with a back sound.
 */
using UnityEngine;

public class ExitMatchingDialog : MonoBehaviour {
    public GameObject competition;
    public GameObject championships;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Close()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);
    }

    public void StopMatching()
    {
        // Both views are checked separately, so if both are active both exit.
        if (competition.activeInHierarchy)
        {
            competition.GetComponent<Competition>().ExitMatching();
        }
        if (championships.activeInHierarchy)
        {
            championships.GetComponent<Chamoionships>().ExitMatching();
        }
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);
    }
}
