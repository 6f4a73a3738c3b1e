/*
 * Plays an opening shot with only fallCamera enabled. Timed by level load time, it slides
 * fallingObject for the first 6 seconds and spins this object until 10 seconds. After 11 seconds
 * it re-enables the other cameras and destroys itself, so the handover runs once.
 */
using UnityEngine;

public class FallingStone : MonoBehaviour {
				public GameObject fallingObject=null;
				public Camera fallCamera;
				public Camera mainCamera;
				public Camera secondCamera;
				public Camera uiCamera;
				// Use this for initialization
				void Start () {
						mainCamera.enabled = false;
						secondCamera.enabled =false;
						fallCamera.enabled = true;
						uiCamera.enabled = false;
				}
		
				// Update is called once per frame
				void Update () {
						float seconds=	Time.timeSinceLevelLoad;
						if (seconds<6) {
								fallingObject.transform.Translate (0, 0, -0.01f);
						}
						if (seconds<10) {
								transform.Rotate (new Vector3 (1.2f, 0, 2.5f));
						}
						if (seconds > 11) {
								mainCamera.enabled = true;
								fallCamera.enabled = false;
								uiCamera.enabled = true;
								secondCamera.enabled =true;
								Destroy(transform.gameObject);
						}
				}
}
