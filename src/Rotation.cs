using UnityEngine;

/// <summary>
/// The steering wheel of a drivable vehicle. A press that begins on the on-screen wheel turns it:
/// the angle swept around the wheel's centre steers the car's front wheels, clockwise to the right,
/// and letting go centres it again.
/// </summary>
public class Rotation : MonoBehaviour {
	CarController car;
	GameObject wheel;
	bool turning;
	float lastAngle;

	void Start () {
		car = GetComponent<CarController> ();
		wheel = GameObject.Find ("Steering");
	}

	void Update () {
		if (!car || GameController.isGameover || GameController.isPaused)
			return;
		Vector3 centre = car.hcamera.WorldToScreenPoint (wheel.transform.position);
		float angle = Mathf.Atan2 (Input.mousePosition.y - centre.y, Input.mousePosition.x - centre.x) * Mathf.Rad2Deg;
		RaycastHit hit;
		if (Input.GetMouseButtonDown (0)) {
			turning = Physics.Raycast (car.hcamera.ScreenPointToRay (Input.mousePosition), out hit) && hit.collider.gameObject == wheel;
		} else if (turning && Input.GetMouseButton (0)) {
			// Screen angles grow anticlockwise, so the sweep is taken away to steer right when turned
			// clockwise.
			car.totalRotation = Mathf.Clamp (car.totalRotation - Mathf.DeltaAngle (lastAngle, angle), -270f, 270f);
			car.steer = Mathf.Clamp (car.totalRotation / car.divider, -car.maxSteer, car.maxSteer);
		} else if (turning) {
			turning = false;
			car.totalRotation = 0f;
			car.steer = 0f;
		}
		lastAngle = angle;
		wheel.transform.localRotation = Quaternion.Euler (0, 0, -car.totalRotation);
	}
}
