using UnityEngine;

/// <summary>
/// The game's music and sound effects, one AudioSource each, on an object that outlives scene
/// loads (a second copy, from the lobby loaded again, removes itself). Clips come from
/// Resources/Sounds by name. Music is muted while GlobalVariable.musicStatus is off; effects play
/// only while GlobalVariable.soundStatus is on.
/// </summary>
public class SoundManage : MonoBehaviour
{
    public static SoundManage Instance { get; private set; }

    private AudioSource music;
    private AudioSource effect;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        effect = gameObject.AddComponent<AudioSource>();
    }

    public void PlayLobbyBGM()
    {
        PlayMusic("LobbyBGM");
    }

    public void PlayGameBGM()
    {
        PlayMusic("GameBGM");
    }

    public void PlayChampionsBGM()
    {
        PlayMusic("ChampionsBGM");
    }

    public void StopBGM()
    {
        music.Stop();
    }

    /// <summary>
    /// Mutes or unmutes the music; the current tune keeps its place.
    /// </summary>
    public void TurnOnOrOffMusic(bool isOn)
    {
        music.mute = !isOn;
    }

    public void BtnClick()
    {
        PlayEffect("BtnClick");
    }

    public void BtnBack()
    {
        PlayEffect("BtnBack");
    }

    public void RollBall()
    {
        PlayEffect("RollBall");
    }

    public void ClapHand()
    {
        PlayEffect("ClapHand");
    }

    public void ResultWin()
    {
        PlayEffect("ResultWin");
    }

    public void NoMoney()
    {
        PlayEffect("NoMoney");
    }

    public void CoinsChange()
    {
        PlayEffect("CoinsChange");
    }

    public void SmallCoins()
    {
        PlayEffect("SmallCoins");
    }

    public void BattleReward()
    {
        PlayEffect("BattleReward");
    }

    public void CheckIn()
    {
        PlayEffect("CheckIn");
    }

    public void MatchingBattle()
    {
        PlayEffect("MachingBattle");
    }

    public void MatchingSuccess()
    {
        PlayEffect("MachingSuccess");
    }

    /// <summary>
    /// Pins 0 to 5, the front of the set, sound one hit, the back row the other.
    /// </summary>
    public void BowlHit(bool isFront)
    {
        PlayEffect(isFront ? "BowlHitFront" : "BowlHitBack");
    }

    void PlayMusic(string name)
    {
        music.clip = Resources.Load<AudioClip>("Sounds/" + name);
        music.mute = !GlobalVariable.musicStatus;
        music.Play();
    }

    void PlayEffect(string name)
    {
        if (GlobalVariable.soundStatus)
        {
            effect.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
        }
    }
}
