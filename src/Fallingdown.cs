using UnityEngine;

public class Fallingdown : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Any contact with something not tagged trailer ends the level as a crash, but only the first
	/// time.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		Debug.Log (collision.collider.name);
		if (collision.collider.tag !="trailer") 	 {
			if (!GameController.isGameover) {
				GameController.isGameover = true;
				GameObject.Find ("UiCamera").GetComponent<GameController> ().GameOverMessage (3);
			}
		}
	}
}
