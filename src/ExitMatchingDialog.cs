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
        EventsManage.GetInstance().TriigerEvent(EventsKey.CloseDialog, gameObject);
    }

    /// <summary>
    /// Only the matchmaking screen that is active is told to stop, then this dialog closes. Unlike
    /// Close, it plays no back sound.
    /// </summary>
    public void StopMatching()
    {
        if (competition.activeInHierarchy)
        {
            competition.GetComponent<Competition>().ExitMaching();
        }
        if (championships.activeInHierarchy)
        {
            championships.GetComponent<Chamoionships>().ExitMaching();
        }
        EventsManage.GetInstance().TriigerEvent(EventsKey.CloseDialog, gameObject);
    }
}
