/*
 * Ends the level on arrival. Each frame it casts 11 units straight down, and the first hit on
 * destinationParking while the game is running makes the truck, trailer and machine kinematic,
 * sets the global game-over flag and reports code 2 through GameController.
 */
using UnityEngine;

public class Destination : MonoBehaviour {
			public Camera Hcamera;
			RaycastHit hit = new RaycastHit();
			// Use this for initialization
			void Start () {
		
			}
		
			public GameObject truck;
			public GameObject trailer;
			public GameObject machine;
			// Update is called once per frame
				void Update () {
				if (Physics.Raycast (transform.position, -Vector3.up, out hit, 11f)) {
						Debug.DrawRay (transform.position, -Vector3.up, Color.red);
						if (hit.collider.gameObject.name == "destinationParking") {
								if (!GameController.isGameover) {
							truck.gameObject.rigidbody.isKinematic=true;
							trailer.rigidbody.isKinematic=true;
							machine.rigidbody.isKinematic=true;
										GameController.isGameover = true;
										GameObject.Find ("UiCamera").GetComponent<GameController> ().GameOverMessage (2);
								}
						}
				}
		}
}
