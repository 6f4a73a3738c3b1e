using UnityEngine;

public class CarSelectionSceneMultiresolution : MonoBehaviour {
	
	
	GUITexture texture1;
	GUITexture texture2;
	
	
	// Use this for initialization
	void Start () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		texture1 = GameObject.FindGameObjectWithTag("bg1").guiTexture;
		// The inset is centred on the texture's own position, so an 800x480 screen gives
		// (-400,-240,800,480) and fills the screen.
		Rect r1 = new Rect(-Screen.width/2,-Screen.height/2,Screen.width,Screen.height);
		texture1.pixelInset = r1;
		


	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
