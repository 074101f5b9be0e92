/*
 * Music and sound switches: each handler flips its GlobalVariable flag, redraws the switch by
 * moving its knob to x 270 (on) or 190 (off) and swapping the background sprite, then saves the
 * flag through GameDataManger.
 */
using UnityEngine;

public class SettingDialog : MonoBehaviour {
    public Sprite on;
    public Sprite off;
    public UnityEngine.UI.Image musicBg;
    public UnityEngine.UI.Image soundBg;
    public RectTransform musicBlock;
    public RectTransform soundBlock;

	void Start () {
        // Start syncs both switches with the saved flags once, when the dialog first starts.
        InitMusic();
        InitSound();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void InitMusic()
    {
        if (GlobalVariable.musicStatus)
        {
            musicBlock.anchoredPosition = new Vector2(270, 0);
            musicBg.sprite = on;
            // Only the music switch calls SoundManage; the sound switch just redraws and saves.
            SoundManage.Instance.TurnOnOrOffMusic(true);
        }
        else
        {
            musicBlock.anchoredPosition = new Vector2(190, 0);
            musicBg.sprite = off;
            SoundManage.Instance.TurnOnOrOffMusic(false);
        }
    }
    void InitSound()
    {
        if (GlobalVariable.soundStatus)
        {
            soundBlock.anchoredPosition = new Vector2(270, 0);
            soundBg.sprite = on;
        }
        else
        {
            soundBlock.anchoredPosition = new Vector2(190, 0);
            soundBg.sprite = off;
        }
    }
    public void CloseDialog()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);
    }

    public void TurnOnOrOffMusic()
    {
        GlobalVariable.musicStatus = !GlobalVariable.musicStatus;
        // The UI and the music are updated before the flag is saved.
        InitMusic();
        GameDataManger.SetMusicStatus();
    }
    public void TurnOnOrOffSound()
    {
        GlobalVariable.soundStatus = !GlobalVariable.soundStatus;
        InitSound();
        GameDataManger.SetSoundStatus();
    }
}
