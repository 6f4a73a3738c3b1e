/*
 * Drives a wheeled vehicle from on-screen gas and brake pedals, a gear lever and a horn. Update
 * reads mouse input in the editors and touches elsewhere into apply_gas, apply_brakes and
 * isForwardGear. It turns those into power and brake, writes brake and motor torque to the
 * WheelColliders in wheels, and then spins the visual tyres or plays a chain animation. Start must
 * run first: it finds the pedal objects by name, places them against the right screen edge, reads
 * settings from PlayerPrefs and adds the looping idle AudioSource whose playing state gates the
 * horn and engine pitch. CameraSwitch and Start read iscollided to decide which vehicle is in use.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	public float maxSteer=30f;
    public bool isFourWheelDrive;
	public GameObject trucktarget;
	public GameObject truckerrow;
		/// <summary>
		/// Set in Start to 270 divided by the saved steer preference.
		/// </summary>
		public float divider=30f; 
		string gearstring = "Forward";
		public bool isGameStart;
		public Transform []wheels;
		public Transform[] frdisks;
		public Transform[] tyre;
		public Transform[] trailerTyres;
		GameObject car;
			/// <summary>
			/// Set back to true by Update once half a second has passed since timeToCollide.
			/// </summary>
			bool isCollisionEnable = true; 
			bool EngineStart = true;
		public AudioClip sound_carIdle;
		public AudioSource carIdle_audio;
		public AudioClip crashsound;
	
	public Vector3 Center_of_Mass;
	public Vector3 Center_of_Mass_Break;
	public float enginePower;
	public float power;
	public float brake;
	public float steer;
	public bool isForwardGear;
	int keypressed;
			/// <summary>
			/// Level time of the last collision that did not end the game; Update measures the
			/// half-second window from it.
			/// </summary>
			float timeToCollide=0;
			public bool isTrailer;
		public GameObject gas;
		public GameObject breakpad;
		public GameObject gear;
		public GameObject gear_base ;
		bool front;
		bool back;
		bool apply_gas;
		bool apply_brakes;
		bool isPaused;
		bool touchDown;
		public Camera hcamera;
        public bool soundPlay = true;
		bool animat;	
			RaycastHit hitinside;
			bool StartTheCar;
			public AudioClip Carignition;

			public GameObject StartTheCarText;
		
			public GameObject hornButton;
			public AudioClip hornSound;

		CarController carscript;
		Vector3 v3StartRot;
		Vector2 v2Axis;
		float fStartAngle;
		bool flag=false;
		Vector2 lastMousePosition;
		public float Brake;
		public float totalRotation= 0.0f;
		bool reachedMaxRotation = false;
		bool isMouseUp = false;
		/// <summary>
		/// Marks the vehicle the player is using. Only while it is set can a hit on a
		/// Collider-tagged object end the game, and OnCollisionEnter clears it after that hit, so
		/// the crash fires once.
		/// </summary>
		public bool iscollided;

		RuntimePlatform platform;
		RaycastHit hitt = new RaycastHit();
		public int i = 0;
		RaycastHit hit = new RaycastHit();
		RaycastHit hit2 = new RaycastHit();

		Ray ray;
		bool isGameOver=false;
		WheelHit whit;
		private string previousCollider=string.Empty;
			public Texture TruckContorls;
			public Texture ExcuvatorControls;
			/// <summary>
			/// Simple spins the tyre transforms each frame; Chain loops the chainAnimation clip
			/// instead.
			/// </summary>
			public CarController.SetCarStyle SetStyleofvehicle;
			/// <summary>
			/// Chooses which of the two loaded textures ChangeTexture puts on both pedals.
			/// </summary>
			public CarController.ControlsTexture CT;
			public enum ControlsTexture
			{
					Truck,Excuvator
			}
		public enum SetCarStyle {Simple,Chain};

        private Texture2D handleTexture;
		// Use this for initialization
		void Start () {
			// Both pedals share one texture per style, loaded from Resources by name.
			TruckContorls = (Texture)Resources.Load ("Truck", typeof(Texture));
			ExcuvatorControls = (Texture)Resources.Load ("Excuvator", typeof(Texture));
		// The collision timer starts at level load.
		timeToCollide=Time.timeSinceLevelLoad;
		isCollisionEnable=true;
			rigidbody.centerOfMass = Center_of_Mass;
			isForwardGear = true;
			apply_gas = false;
			apply_brakes = false;


			platform = Application.platform;
				carscript = (CarController)transform.GetComponent ("CarController");
				flag = false;

				// The pedals and lever are shared scene objects looked up by name, so every
				// CarController in the scene moves and retextures the same ones.
				gas = GameObject.Find ("Gas");
				breakpad = GameObject.Find ("Break");
				gear = GameObject.Find ("Gearlevel");
				gear_base = GameObject.Find ("Gear_Base");

			breakpad.transform.localScale = new Vector3 (7.5f, 7.5f, 7f);
			gas.transform.localScale = new Vector3 (4f, 4f, 4f);

			// Each pedal keeps its screen height and depth but gets a fixed x distance from the
			// right edge. Its world position is projected to screen space, x is set to
			// Screen.width minus Utils.getX of the offset, and the result is projected back
			// through hcamera.
			Vector3 temp = hcamera.WorldToScreenPoint (gas.transform.position);
					temp.x = Screen.width - Utils.getX (70);
			Vector3 pos = hcamera.ScreenToWorldPoint (temp);
			gas.transform.position = pos;

					temp = hcamera.WorldToScreenPoint (breakpad.transform.position);
					temp.x = Screen.width - Utils.getX (180);
					pos = hcamera.ScreenToWorldPoint (temp);
			breakpad.transform.position = pos;

				// This looks up an object named "gear", which is a different lookup from
				// "Gearlevel" above.
				temp = hcamera.WorldToScreenPoint (GameObject.Find ("gear").transform.position);
					temp.x = Screen.width - Utils.getX (80);
				pos = hcamera.ScreenToWorldPoint (temp);
				GameObject.Find ("gear").transform.position = pos;

			// With the default steer value of 15, divider = 270 / 15 = 18. The 270.0f literal
			// makes the division floating point, so a stored value of 7 gives about 38.57, not 38.
			divider = 270.0f / PlayerPrefs.GetInt("steer",15);
            // Four-wheel drive is on only when the saved value is exactly 1; a missing key reads
            // as 0.
            isFourWheelDrive = PlayerPrefs.GetInt("fourwheeldrive") == 1;

			sound_carIdle = (AudioClip)Resources.Load ("Sounds/Car Idle", typeof(AudioClip));
			handleTexture = (Texture2D)Resources.Load ("handle", typeof(Texture2D));
			// The idle loop starts two seconds after Start. Update treats isPlaying as "engine
			// running", which sets StartTheCar and clears EngineStart, and that enables the horn.
			carIdle_audio = transform.gameObject.AddComponent<AudioSource> ();
			carIdle_audio.clip = sound_carIdle;
			carIdle_audio.playOnAwake = false;
			carIdle_audio.rolloffMode = AudioRolloffMode.Linear;
			carIdle_audio.volume = 0.2f;
			carIdle_audio.loop = true;
			carIdle_audio.PlayDelayed (2f);
			// Only the vehicle in use retextures the shared pedals.
			if (iscollided) {
				ChangeTexture ();
			}
        }
		
			/// <summary>
			/// Puts the texture chosen by CT on both pedal materials.
			/// </summary>
			public void ChangeTexture()
			{
				switch(CT)
				{
				case CarController.ControlsTexture.Truck:
					gas.renderer.material.mainTexture=TruckContorls;
					breakpad.renderer.material.mainTexture=TruckContorls;
					break;
				case CarController.ControlsTexture.Excuvator:
					gas.renderer.material.mainTexture=ExcuvatorControls;
					breakpad.renderer.material.mainTexture=ExcuvatorControls;
					break;
				}

			}
					
			/// <summary>
			/// Only sets the soundPlay and soundStopFlag flags; SoundStop below sets them the other
			/// way and also stops the idle loop.
			/// </summary>
			public void SoundPlayOneTime()
		{
				soundPlay = false;
				soundStopFlag = true;
		}
                    
                     public bool soundStopFlag=true;
                     public void SoundStop()
		{
                            carIdle_audio.Stop();
                         soundStopFlag = false;
                           soundPlay = true;
		}
			public void isGameStarted(bool temp) {
				isGameStart=temp;
			}
				/// <summary>
				/// Plays only the lever's up animation; isForwardGear is not changed.
				/// </summary>
				public void Default()
				{
					gear.animation.Play ("GearUpAnimation");
				}
				// Update is called once per frame
				void Update () {
			// Once CraneController sets the static lookAttruck, the arrow keeps facing trucktarget
			// every frame.
			if (CraneController.lookAttruck) {
				truckerrow.transform.LookAt(trucktarget.transform);
			}
		// After game over, all input, torque and tyre updates are skipped, so the colliders keep
		// the torques written last.
		if(!GameController.isGameover)
			{	
                        // The mouse ray is replaced by the first touch when any touch exists.
                        ray = hcamera.ScreenPointToRay(Input.mousePosition);
			if (Input.touchCount > 0)
			{
				ray = hcamera.ScreenPointToRay(Input.GetTouch(0).position);
			}
			// The centre of mass is reset every frame, so the braking offset set further down
			// lasts only for frames in which the brake is applied.
			rigidbody.centerOfMass = Center_of_Mass;
			// Both pedals are drawn released at 90 degrees each frame; the pressed pose of 65
			// degrees is applied later only for the active pedal.
			gas.transform.localRotation=Quaternion.Euler(90,180,0);
			breakpad.transform.localRotation=Quaternion.Euler(90,180,0);
			// Power and brake are rebuilt each frame from the flags, not accumulated.
			power = 0.0f;
			brake = 0.0f;
			// The engine counts as started once the idle loop plays; the horn needs it.
			if (carIdle_audio.isPlaying) {
				StartTheCar = true;
				EngineStart = false;
			}
					
					int j= 0;
					
			
			Touch touch;
			int touchCount = Input.touchCount;
					if (touchCount == 0) {
							// On phones, lifting all fingers releases both pedals.
							if(platform==RuntimePlatform.Android||platform==RuntimePlatform.IPhonePlayer)
							{
								power = 0.0f;
								brake = 0.0f;

								apply_brakes = false;
								apply_gas = false;
							}
							
					}
			

			
			// Recomputed each frame; it says whether the gas pedal is being held in this frame.
			touchDown = false;

			// The editors use the mouse path; every other platform uses the touch loops below.
			if(platform==RuntimePlatform.OSXEditor||platform == RuntimePlatform.WindowsEditor)
			{
					ray = hcamera.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast (ray, out hit)) 
					{

							// Held button: gas is asserted on every frame the pointer rests on
							// Gas. The horn fires a one-shot on every such frame while EngineStart
							// is false.
							if (Input.GetMouseButton (0)) {
									if (hit.collider.gameObject == hornButton && EngineStart==false) {
											audio.PlayOneShot (hornSound);
									}
									if (hit.collider.gameObject.name == "Gas") {
											apply_gas = true;
											apply_brakes = false;
											touchDown = true;
									}
						}
							// Brake and gear react only on the press frame, so holding the button
							// over the lever toggles the gear once.
							if (Input.GetMouseButtonDown (0)) {
									if (hit.collider.gameObject.name == "Break") {
											apply_brakes = true;
											apply_gas = false;
									}
									if (hit.collider.gameObject.name == "Gearlevel") {
											if (isForwardGear) {
													hit.collider.gameObject.animation.Play ("GearDownAnimation");
													
											} else {
													hit.collider.gameObject.animation.Play ("GearUpAnimation");
													
											}
											isForwardGear = !isForwardGear;
									}
									
									
							}

						 // A release over either pedal clears both; a release elsewhere leaves the
						 // flags as they were.
						 if (Input.GetMouseButtonUp(0)&& Physics.Raycast (ray, out hit)) {
							if (hit.collider.gameObject.name == "Gas" ||
									    hit.collider.gameObject.name == "Break") {
								power = 0.0f;
								brake = 0.0f;
								
								apply_brakes = false;
								apply_gas = false;
							}
						}
					}
							 // Pitch rises 0.01 per frame while gas is held, stopping once past
							 // 1.4. From 1.0 that takes about 40 frames. It falls 0.02 per frame
							 // back toward 1 when gas is released.
							 if(touchDown)
							 {
				         if (carIdle_audio.pitch <= 1.4f) {
                            
						carIdle_audio.pitch += 0.01f;
						
					}
				         }
				         else if (!touchDown)
                         {
                                 if (carIdle_audio.pitch > 1f)
                                 {
                                         carIdle_audio.pitch -= 0.02f;
                                 }
                                 else if (carIdle_audio.pitch  < 0)
                                 {
                                         carIdle_audio.pitch = 0f;
                                 }
             			}		                     
					
				}
                    
                        
			else
			{
			
			// Each touch gets its own ray, so one finger can hold gas while another taps the
			// lever. When two touches set flags in the same frame, the later one wins.
			for (j=0; j < touchCount && !isGameOver; j++) {
				touch = Input.GetTouch (j);
				
				ray = hcamera.ScreenPointToRay (touch.position);
				if (Physics.Raycast (ray, out hit)) {
					if (touch.phase == TouchPhase.Began) {
						
						if (hit.collider.gameObject == hornButton && StartTheCar) {
							audio.PlayOneShot (hornSound);
						}
						
						if (hit.collider.gameObject.name == "Gas") {
							apply_gas = true;
							apply_brakes = false;
							touchDown = true;
						}
						
						if (hit.collider.gameObject.name == "Break") {
							apply_brakes = true;
							apply_gas = false;
						}
						
						
						if (hit.collider.gameObject.name == "Gearlevel") {
							if (isForwardGear) {
								hit.collider.gameObject.animation.Play ("GearDownAnimation");
								
							} else {
								hit.collider.gameObject.animation.Play ("GearUpAnimation");
								
							}
							isForwardGear = !isForwardGear;
						}
					}
					// Lifting a finger over either pedal clears both flags.
					if (touch.phase == TouchPhase.Ended) {
						if (hit.collider.gameObject.name == "Gas" ||
						    hit.collider.gameObject.name == "Break") {
							power = 0.0f;
							brake = 0.0f;
						
							apply_brakes = false;
							apply_gas = false;
						}
					}
				}

			}
			
			
					// A second pass sets touchDown if any current touch, in any phase, is over
					// Gas. This is how a held finger keeps the gas on after its Began frame.
					touchDown = false;
			j = 0;
			for (; j < touchCount && !isGameOver;j++) {
				touch = Input.GetTouch (j);
					
					ray = hcamera.ScreenPointToRay (touch.position);
					
					if (Physics.Raycast (ray, out hit)) {
							
							if (hit.collider.gameObject.name == "Gas") {
								touchDown =true;
								break;
							}
					}
			}
					
					
		// With a finger on Gas, gas is re-asserted only while pitch is at most 1.4. Without one,
		// gas is cleared only while pitch is at least 1.
		if (carIdle_audio.isPlaying && touchDown) {
			if (carIdle_audio.pitch <= 1.4f) {
				carIdle_audio.pitch += 0.01f;
                apply_gas = true;
                apply_brakes = false;
			}
		} else if (carIdle_audio.isPlaying && !touchDown) {
			if (carIdle_audio.pitch >= 1f) {
				carIdle_audio.pitch -= 0.02f;
				power = 0.0f;
				brake = 0.0f;
				apply_gas = false;
			}
			
		}
			}
			
			// Gas takes priority over brake. The sign follows the gear before scaling, so with
			// enginePower 500 the rear motor torque is 300 or -300.
			if (apply_gas) {
					
				gas.transform.localRotation=Quaternion.Euler(65,180,0);
				if (isForwardGear) {
					power = 0.6f;
				} else {
					power = -0.6f;
				}
			}
			else if(apply_brakes) {
				
					breakpad.transform.localRotation=Quaternion.Euler(65,180,0);
					// Brake torque is 5% of the body's mass; a 2000 kg body gets 100 on each
					// wheel.
					rigidbody.centerOfMass = Center_of_Mass_Break;
					brake = rigidbody.mass * 0.05f;
					
			}
			
		
	
			
			power = power*enginePower;
					
			// Only colliders 0 and 1 steer. The steer field is public and is not written in this
			// class.
			GetCollider(0).steerAngle = steer;
			GetCollider(1).steerAngle = steer;
	
			// While braking, all four wheels brake and their drive torque is zeroed. Otherwise
			// every brake is cleared, the rear wheels get power, and the front ones too with
			// four-wheel drive.
			if (brake >0) { 
				GetCollider(0).brakeTorque = brake;
				GetCollider(1).brakeTorque = brake;
				GetCollider(2).brakeTorque = brake;
				GetCollider(3).brakeTorque = brake;
				GetCollider(0).motorTorque = 0.0f;
				GetCollider(1).motorTorque = 0.0f;
				GetCollider(2).motorTorque = 0.0f;
				GetCollider(3).motorTorque = 0.0f;
			}
			else
			{
				GetCollider(0).brakeTorque = 0;
				GetCollider(1).brakeTorque = 0;		
				GetCollider(2).brakeTorque = 0;
				GetCollider(3).brakeTorque = 0;
			
				GetCollider(0).motorTorque = 0.0f;
				GetCollider(1).motorTorque = 0.0f;	
				GetCollider(2).motorTorque = power;
				GetCollider(3).motorTorque = power;
                        if(isFourWheelDrive)
                        {
                            GetCollider(0).motorTorque = power;
				            GetCollider(1).motorTorque = power;
			              }
			}
	
			switch (SetStyleofvehicle) 
			{
				case CarController.SetCarStyle.Simple :
			MoveTheTyres();
			break;
			case CarController.SetCarStyle.Chain:
			animation["chainAnimation"].wrapMode=WrapMode.Loop;
			animation["chainAnimation"].layer=0;
			animation.Play ("chainAnimation");
			// The chain's playback speed follows collider 0's rpm, times 6 and deltaTime, the same
			// factor that turns rpm into degrees per frame for the tyres.
			animation["chainAnimation"].speed=GetCollider(0).rpm*6 * Time.deltaTime;
			break;
			}
					// Collision handling is re-enabled half a second after the last non-fatal hit.
					if((Time.timeSinceLevelLoad-timeToCollide)>0.5f)
					{
						if(isCollisionEnable==false)
							isCollisionEnable=true;
					}

					// All eight trailer tyres turn at collider 0's rate, so trailerTyres needs at
					// least eight entries.
					if(isTrailer){
							trailerTyres[0].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
							trailerTyres[1].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
							trailerTyres[2].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
							trailerTyres[3].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
							trailerTyres[4].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
							trailerTyres[5].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
							trailerTyres[6].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
							trailerTyres[7].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
						}
			}


			
		}
		public void stopAllSounds()
		{
			carIdle_audio.Stop ();
		}


            
		/// <summary>
		/// The front disks yaw to their collider's steer angle. Each tyre turns rpm × 6 × deltaTime
		/// degrees, since 360 / 60 = 6; at 100 rpm and a 0.02 s frame that is 12 degrees. Tyres 1
		/// to 5 all follow collider 1, and tyres 6 and 7 are turned only when the vehicle is not a
		/// trailer.
		/// </summary>
		public void MoveTheTyres(){
				frdisks [0].localRotation = Quaternion.Euler (0, GetCollider(0).steerAngle, 0);
				frdisks [1].localRotation = Quaternion.Euler (0, GetCollider(1).steerAngle, 0);
				tyre [0].Rotate (GetCollider(0).rpm*6 * Time.deltaTime, 0, 0);
				tyre [1].Rotate (GetCollider(1).rpm*6 * Time.deltaTime, 0, 0);
				tyre [2].Rotate (GetCollider(1).rpm*6 * Time.deltaTime, 0, 0);
				tyre [3].Rotate (GetCollider(1).rpm*6 * Time.deltaTime, 0, 0);
				tyre [4].Rotate (GetCollider(1).rpm*6 * Time.deltaTime, 0, 0);
				tyre [5].Rotate (GetCollider(1).rpm*6 * Time.deltaTime, 0, 0);
				if(!isTrailer)
				{
					tyre [6].Rotate (GetCollider(6).rpm*6 * Time.deltaTime, 0, 0);
					tyre [7].Rotate (GetCollider(7).rpm*6 * Time.deltaTime, 0, 0);
				}
				
		}
		/// <summary>
		/// Fetches the WheelCollider from wheels[n] on every call, so n must be a valid index into
		/// wheels.
		/// </summary>
		WheelCollider GetCollider(int n){
			return wheels [n].gameObject.GetComponent<WheelCollider>();
		}
		/// <summary>
		/// Clears the pedals, puts a holding brake of 0.9 × mass on all four wheels and zeroes rear
		/// drive. Update does not read isPaused, and while the game is not over its next pass
		/// rewrites every brake and motor torque.
		/// </summary>
		public void Pause(bool val){
			isPaused = val;
			power = 0.0f;
			brake = 0.0f;
		
			apply_brakes = false;
			apply_gas = false;
			GetCollider(0).brakeTorque = rigidbody.mass * 0.9f;
			GetCollider(1).brakeTorque = rigidbody.mass * 0.9f;	
			GetCollider(2).brakeTorque = rigidbody.mass * 0.9f;
			GetCollider(3).brakeTorque = rigidbody.mass * 0.9f;	
			
			GetCollider(2).motorTorque = 0.0f;
			GetCollider(3).motorTorque = 0.0f;
		}
		/// <summary>
		/// isGameOver stops both touch loops in Update.
		/// </summary>
		private void SetGameOverWithCrash (bool val) {
			isGameOver = val;	
		}
		
		/// <summary>
		/// Applies only to the vehicle in use and to non-Terrain hits. The first contact where
		/// either collider is tagged Collider reports game over with code 3 through the
		/// GameController on UiCamera, plays the crash sound and stops checking. Any other hit
		/// restarts the collision timer.
		/// </summary>
		void OnCollisionEnter(Collision collision){
						
				if(iscollided && collision.collider.tag!="Terrain")
				{
								for (int i = 0; i < collision.contacts.Length; i++)
								{
										ContactPoint contact = collision.contacts[i];
										
										if( contact.thisCollider.tag=="Collider" || contact.otherCollider.tag=="Collider")
										{
												
												 GameObject ui=GameObject.Find("UiCamera");
												 GameController gc=ui.GetComponent<GameController>();
												gc.GameOverMessage(3);
												audio.PlayOneShot(crashsound);
												iscollided=false;
												break;	
										}
								}
		}else
		{
			timeToCollide=Time.timeSinceLevelLoad;
		}
	}
	void OnCollisionStay(Collision collision){
	}
		/// <summary>
		/// These three helpers check only the first touch's phase and return false when there are
		/// no touches.
		/// </summary>
		bool isTouchDown(){
				if (Input.touchCount > 0) {
						if (Input.GetTouch (0).phase == TouchPhase.Began) {
								return true;
						}		
				}
				return false;
		}
		bool isTouchMoved(){
				if (Input.touchCount > 0) {
						if (Input.GetTouch (0).phase == TouchPhase.Moved) {
								return true;
						}		
				}
				return false;
		}
		bool isTouchEnded(){
				if (Input.touchCount > 0) {
						if (Input.GetTouch (0).phase == TouchPhase.Ended) {
								return true;
						}		
				}
				return false;
		}

}
