/*
 * Applies the chosen ball, pin and lane skins to three shared materials when the ChangeMaterials
 * event fires. The value "Host" reads the local player's choices, where a non-zero trial index
 * overrides the saved one. Any other value reads battlePlayer's. Each index is turned into a
 * one-based resource name, loaded from Resources and set on the material.
 */
using UnityEngine;

public class MultiPlayerMaterialsManage : MonoBehaviour
{
    /// <summary>
    /// These materials are edited in place, so every renderer using them changes too.
    /// </summary>
    public Material ballMaterial;
    public Material pinMaterial;
    public Material laneMaterial;

    private Texture ballTexture;
    private Texture pinTexture;
    private Texture laneTexture;

    private string ballPath = "Textures/BallTexture/";
    private string pinPath = "Textures/PinTexture/";
    private string lanePath = "Textures/LaneTexture/";
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.ChangeMaterials, ChangeMaterials);
    }

    private void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.ChangeMaterials, ChangeMaterials);
    }

    void ChangeMaterials(object data)
    {
        int ballValue = 0;
        int pinValue = 0;
        int laneValue = 0;
        if (data.ToString() == "Host")
        {
             // Example: ballTrial 0 with playerBallIndex 2 gives 3, loading
             // "Textures/BallTexture/ball3". A ballTrial of 4 gives 5 instead.
             ballValue = GlobalVariable.trialInfo.ballTrial == 0 ? GlobalVariable.currentPlayer.playerBallIndex + 1 : GlobalVariable.trialInfo.ballTrial + 1;
             pinValue = GlobalVariable.trialInfo.pinTrial == 0 ? GlobalVariable.currentPlayer.playerPinIndex + 1 : GlobalVariable.trialInfo.pinTrial + 1;
             laneValue = GlobalVariable.trialInfo.laneTrial == 0 ? GlobalVariable.currentPlayer.playerLaneIndex + 1 : GlobalVariable.trialInfo.laneTrial + 1;
        }
        else
        {
            ballValue = GlobalVariable.battlePlayer.playerBallIndex + 1;
            pinValue = GlobalVariable.battlePlayer.playerPinIndex + 1;
            laneValue = GlobalVariable.battlePlayer.playerLaneIndex + 1;
        }
        // Resources.Load returns null when no asset exists at the built path.
        ballTexture = Resources.Load<Texture>(ballPath + "ball" + ballValue);
        pinTexture = Resources.Load<Texture>(pinPath + "ping" + pinValue);
        laneTexture = Resources.Load<Texture>(lanePath + "dl_" + laneValue);
        // Ball and pin textures go to the shader property "_node_9046", while the lane uses
        // mainTexture.
        ballMaterial.SetTexture("_node_9046", ballTexture);
        pinMaterial.SetTexture("_node_9046", pinTexture);
        // Lanes 10, 13, 19 and 20 are drawn once. Any other lane, such as 5, repeats its texture
        // three times along V.
        if (laneValue == 10 || laneValue == 13 || laneValue == 19 || laneValue == 20)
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
