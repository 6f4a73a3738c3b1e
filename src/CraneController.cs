/*
 * Runs a crane that lifts a load at one parking spot and sets it down at another. Each frame a
 * downward ray of 11 units detects loadParking or unloadParking. The first time each one is hit,
 * the crane is frozen, snapped to a named position and the lift or drop button is shown. Clicking
 * a button plays the pick or liftDown clip and schedules later steps with Invoke, timed from clip
 * lengths: parenting the load, unfreezing, releasing the load as a physics body and finally
 * truckSet. The static lookAttruck is shared with CarController, which aims an arrow at the truck
 * once it is set.
 */
using UnityEngine;

public class CraneController : MonoBehaviour {
	public Camera Hcamera;
	RaycastHit hit = new RaycastHit();
	bool isAnimated;
	public GameObject load = null;
	public GameObject parentObject = null;
	bool unloaded;
	public GameObject liftButton;
	public GameObject DrobButton;
	GameObject cranePickPosition = null;
	GameObject craneDropPosition = null;
	public GameObject CraneCam;
	public GameObject trailer;
	public GameObject trailerBack;
	bool picked = false;
	bool dropped = false;
	bool rotateCam = false;

	/// <summary>
	/// Static fields outlive a scene load in Unity, so Start resets this flag for each level.
	/// </summary>
	public static bool lookAttruck =false;
	public GameObject pickParking;
	public GameObject dropParking;
	public GameObject DestinationParking;
		public GameObject cranearrow;
		public GameObject trailerarrow;
		bool lookAtDrop;
	// Use this for initialization
	void Start () {
			lookAtDrop = false;
			lookAttruck = false;
			isAnimated = false;
		unloaded = false;
			// dropped starts true and is cleared only when the load is lifted.
			dropped = true;
			picked = false;
			rotateCam = false;
		cranePickPosition= GameObject.Find ("carnePickPosition");
		craneDropPosition= GameObject.Find ("carnedropPosition");
	}
	
	// Update is called once per frame
	void Update () {

		// The crane camera shows only while rotateCam is set by a button click; resetCam clears it
		// after the scheduled delay.
		if (rotateCam) {
			CraneCam.gameObject.SetActive (true);
		} else {
			CraneCam.gameObject.SetActive (false);
		}
		
		if(!lookAtDrop)
		{
			cranearrow.transform.LookAt(pickParking.transform);
		}else{
			cranearrow.transform.LookAt(dropParking.transform);
		}
		
		
		Ray CraneRay = Hcamera.ScreenPointToRay(Input.mousePosition);
		// The ray starts at the crane's own position and points straight down, so this detects
		// which parking spot the crane is standing over.
		if (Physics.Raycast (transform.position, -Vector3.up, out hit, 11f)) {
			Debug.DrawRay (transform.position, -Vector3.up, Color.red);
			// isAnimated makes the pick setup run only once, although the ray keeps hitting the
			// spot every frame.
			if (hit.collider.gameObject.name=="loadParking" && isAnimated==false) {
				isAnimated=true;
					pickParking.SetActive(false);
					dropParking.SetActive(true);
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					transform.localPosition=cranePickPosition.transform.localPosition;
					transform.localRotation=Quaternion.Euler(0,0,0);
				liftButton.gameObject.SetActive(true);
			}
				if (hit.collider.gameObject.name=="unloadParking" && unloaded==false) {
					unloaded=true;
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
						dropParking.SetActive(false);
					DestinationParking.SetActive(true);
					transform.localPosition=craneDropPosition.transform.localPosition;
					transform.localRotation=Quaternion.Euler(0,0,0);
					DrobButton.gameObject.SetActive(true);
				}
		
		
		
		}

		// A mouse ray against the scene's colliders decides which on-screen button was pressed.
		if (Physics.Raycast (CraneRay, out hit)&& Input.GetMouseButtonDown (0)) {
			Debug.Log(hit.collider.name);
			if(hit.collider.gameObject.name=="LiftButton"&&!picked)
			{
					rotateCam=true;
				picked=true;
				liftButton.gameObject.SetActive(false);
					dropped=false;
				transform.animation.Play("pick");
					lookAtDrop=true;
				// With a 2.7 s pick clip, the load is attached at 2.0 s (2.7 / 1.35), and the
				// crane is unfrozen and the camera reset at 2.7 s.
				Invoke("makeChild",transform.animation["pick"].length/1.35f);
					Invoke("kinematicFalse",transform.animation["pick"].length);
					Invoke("resetCam",transform.animation["pick"].length);
			}
			// No flag guards the drop, but the button is hidden once it is clicked.
			if(hit.collider.name=="DropButton")
			{
					rotateCam=true;
					cranearrow.SetActive(false);
				DrobButton.SetActive(false);
				transform.animation.Play("liftDown");
				Invoke("destroyParent",transform.animation["liftDown"].length);
					// The camera stays on for 13 times the liftDown length; a 1 s clip keeps it
					// for 13 s.
					Invoke("resetCam",transform.animation["liftDown"].length*13f);
			}
	
		}
	}
void makeChild()
{
	// Attaching the load to parentObject makes it follow the crane's animated part at the given
	// local offset.
	load.transform.parent=parentObject.transform;
	load.transform.localPosition=new Vector3(0.02f,-3.35f,0.52f);
}

	void destroyParent()
{
	// Detaching the load and giving it a Rigidbody of mass 100 lets it fall under physics. The
	// close clip then plays, and truckSet runs when it ends.
	load.transform.parent=null;
	load.gameObject.AddComponent<Rigidbody>();
	load.rigidbody.mass=100;
				transform.animation.Play("close");
		Invoke("truckSet",transform.animation["close"].length);
}
	void kinematicFalse()
	{
		rigidbody.constraints = RigidbodyConstraints.None;
	}
void resetCam()
{
		rotateCam = false;
}
	void truckSet()
	{
		// Levels with a build index below 4 end here with code 2. Later levels remove the crane's
		// driving scripts and switch control to the trailer.
		if (Application.loadedLevel < 4) {
						GameController.isGameover = true;
						GameObject.Find ("UiCamera").GetComponent<GameController> ().GameOverMessage (2);
				} else {
						lookAttruck = true;
						Destroy (transform.GetComponent<CarController> ());
						Destroy (transform.GetComponent<Rotation> ());
						trailer.GetComponent<CarController> ().enabled = true;
						trailer.GetComponent<Rotation> ().enabled = true;
						trailerBack.rigidbody.isKinematic = false;
						trailerarrow.transform.LookAt(DestinationParking.transform);
				}
	}


	/// <summary>
	/// Any hit on an Untagged or trailer-tagged collider ends the game once with code 3.
	/// </summary>
	void OnCollisionEnter(Collision collision){
				Debug.Log (collision.collider.name);
				if (collision.collider.tag == "Untagged" || collision.collider.tag == "trailer") 	 {
						if (!GameController.isGameover) {
								GameController.isGameover = true;
								GameObject.Find ("UiCamera").GetComponent<GameController> ().GameOverMessage (3);
						}
				}
		}

	



}
