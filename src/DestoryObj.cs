using UnityEngine;

public class DestoryObj : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DestoryGameObject(){
        // Destroy takes effect at the end of the current frame, not immediately.
        Destroy(this.gameObject);
    }
}
