using UnityEngine;

/// <summary>
/// On the main camera: each frame it stands behind and above its target and looks at it.
/// </summary>
public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;

	void LateUpdate () {
		if (!target)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt (target);
	}

	public void SetTarget (Transform newTarget) {
		target = newTarget;
	}
}
