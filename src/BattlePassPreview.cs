/*
 * Button handlers for the battle pass preview: closing raises CloseDialog with this object,
 * showing raises ShowDialog for "BattlePass", and buying starts a 3.99 payment for the pass and
 * then closes the preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlePassPreview : MonoBehaviour {
    
	void Start () {
	
	}

	void Update () {
	
	}

    public void CloseDialog()
    {
        SoundManage.Instance.BtnBack();
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, gameObject);
    }

    public void ShowBattlePass()
    {
        EventsManage.GetInstance().TriggerEvent(EventsKey.ShowDialog, "BattlePass");
    }

    public void BuyBattlePass()
    {
        FunctionInterface.Pay("g7_tgba1805001.battlepass.399", "3.99");
        CloseDialog();
    }
}
