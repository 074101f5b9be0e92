/*
 * Puts the ball, pin and lane textures onto three assigned materials, choosing each texture by a
 * one-based index. The index comes from the trial setting when that setting is nonzero, and
 * otherwise from the current player's choice. Start applies this once, and ChangeMaterials
 * reapplies it whenever a ChangeMaterials event arrives. For event data other than "Player",
 * ChangeMaterials uses the second versus player's choices instead.
 */
using UnityEngine;

public class MaterialsManage : MonoBehaviour {
	public Material ballMaterial;
	public Material pinMaterial;
	public Material laneMaterial;

	Texture ballTexture;
	Texture pinTexture;
	Texture laneTexture;

	string ballPath = "Textures/BallTexture/";
	string pinPath = "Textures/PinTexture/";
	string lanePath = "Textures/LaneTexture/";

	void Start () {

		// A trial value of 0 means no trial, so the player's saved index is used instead. Both
		// sources count from zero, hence the +1: ballTrial 2 loads ball3, and playerBallIndex 0
		// loads ball1.
		int ballIndex = ((GlobalVariable.trialInfo.ballTrial != 0) ? GlobalVariable.trialInfo.ballTrial + 1 : GlobalVariable.currentPlayer.playerBallIndex + 1);
		int pinIndex = ((GlobalVariable.trialInfo.pinTrial != 0) ? GlobalVariable.trialInfo.pinTrial + 1 : GlobalVariable.currentPlayer.playerPinIndex + 1);
		int laneIndex = ((GlobalVariable.trialInfo.laneTrial != 0) ? GlobalVariable.trialInfo.laneTrial + 1 : GlobalVariable.currentPlayer.playerLaneIndex + 1);

		ballTexture = Resources.Load<Texture>(ballPath + "ball" + ballIndex);
		pinTexture = Resources.Load<Texture>(pinPath + "ping" + pinIndex);
		laneTexture = Resources.Load<Texture>(lanePath + "dl_" + laneIndex);

		ballMaterial.SetTexture("_node_9046", ballTexture);
		pinMaterial.SetTexture("_node_9046", pinTexture);

		// Lane textures 10, 13, 19 and 20 are drawn once along the lane, while every other lane
		// texture repeats three times along V.
		if (laneIndex == 10 || laneIndex == 13 || laneIndex == 19 || laneIndex == 20)
		{
			laneMaterial.mainTextureScale = new Vector2(1, 1);
		}
		else
		{
			laneMaterial.mainTextureScale = new Vector2(1, 3);
		}
		laneMaterial.mainTexture = laneTexture;


	}

	void Update () {
		
	}

	void OnEnable()
    {
		// The handler is attached only while the component is enabled and detached in OnDisable,
		// so a disabled object stops reacting to material changes.
		EventsManage.GetInstance().AttachEvent(EventsKey.ChangeMaterials, ChangeMaterials);
	}

	void OnDisable()
    {
		EventsManage.GetInstance().DetachEvent(EventsKey.ChangeMaterials, ChangeMaterials);
	}

	void ChangeMaterials(object data)
    {
		int ballIndex = 0;
		int pinIndex = 0;
		int laneIndex = 0;

		// Only the exact text "Player" reads the trial or current-player choices. Any other value
		// takes player2 of the versus battle and ignores trial settings.
		if (data.ToString() == "Player")
        {
			ballIndex = ((GlobalVariable.trialInfo.ballTrial != 0) ? GlobalVariable.trialInfo.ballTrial + 1 : GlobalVariable.currentPlayer.playerBallIndex + 1);
			pinIndex = ((GlobalVariable.trialInfo.pinTrial != 0) ? GlobalVariable.trialInfo.pinTrial + 1 : GlobalVariable.currentPlayer.playerPinIndex + 1);
			laneIndex = ((GlobalVariable.trialInfo.laneTrial != 0) ? GlobalVariable.trialInfo.laneTrial + 1 : GlobalVariable.currentPlayer.playerLaneIndex + 1);
		}
		else
        {
			ballIndex = GlobalVariable.vsBattle.player2.playerBallIndex + 1;
			pinIndex = GlobalVariable.vsBattle.player2.playerPinIndex + 1;
			laneIndex = GlobalVariable.vsBattle.player2.playerLaneIndex + 1;
		}

		ballTexture = Resources.Load<Texture>(ballPath + "ball" + ballIndex);
		pinTexture = Resources.Load<Texture>(pinPath + "ping" + pinIndex);
		laneTexture = Resources.Load<Texture>(lanePath + "dl_" + laneIndex);

		ballMaterial.SetTexture("_node_9046", ballTexture);
		pinMaterial.SetTexture("_node_9046", pinTexture);

		if (laneIndex == 10 || laneIndex == 13 || laneIndex == 19 || laneIndex == 20)
		{
			laneMaterial.mainTextureScale = new Vector2(1, 1);
		}
		else
		{
			laneMaterial.mainTextureScale = new Vector2(1, 3);
		}
		laneMaterial.mainTexture = laneTexture;
	}



}
