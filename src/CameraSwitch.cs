/*
 * Toggles the inside camera of the car currently marked by its iscollided flag when this object is
 * clicked. Each frame it first re-finds that car's camera. It then casts a mouse ray through
 * hcamera. A hit on this object disables the camera on one tap and re-enables it on the next, with
 * inside tracking which state applies.
 */
using UnityEngine;

public class CameraSwitch : MonoBehaviour {
		public GameObject MainCamera;
		public Camera InsideCamera;
		public Camera hcamera;
		RaycastHit hit = new RaycastHit();
		/// <summary>
		/// True while the inside camera is switched off by a tap.
		/// </summary>
		bool inside;

		// Use this for initialization
		void Start () {
				InsideCamera = CheckWhichCarIsEnabled ();
		}
	
		// Update is called once per frame
		void Update () {
				InsideCamera = CheckWhichCarIsEnabled ();
				Ray ray = hcamera.ScreenPointToRay(Input.mousePosition);
		if (Input.GetMouseButtonDown (0)) {
						if (Physics.Raycast (ray, out hit)) {
								if (hit.collider.gameObject == this.transform.gameObject) {
			// Taps are ignored while paused, after game over, or while no car is marked.
			if(!GameController.isGameover && !GameController.isPaused && InsideCamera != null){
								if (!inside) {
			
										InsideCamera.enabled = false;

										Debug.Log ("enter");
										inside = true;
								} else {
										InsideCamera.enabled = true;
										inside = false;
								}
			}
								}
						}
				}
	}
	/// <summary>
	/// Scans every CarController in the scene and returns the first child Camera of the first one
	/// whose iscollided is set, or null when none is set.
	/// </summary>
	public Camera CheckWhichCarIsEnabled()
	{
			 CarController[] allCars =  FindObjectsOfType(typeof(CarController)) as CarController[];
			
			
			foreach (CarController car in allCars)
			{
					if (car.iscollided)
					{
							Camera insideCamera = car.gameObject.GetComponentInChildren<Camera>();
							return insideCamera;
					}
			}
			return null;
			
	}
}
