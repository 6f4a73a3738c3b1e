using UnityEngine;
using System.Collections;

public class Detection : MonoBehaviour {
	
	// To decide the car on whether the car is excuvator or loader or plough
	[System.Serializable]	
	public class Settings{
		public bool Heap;               // To select the plough car
		public bool Excuvator;            // To select the excuvator
		public bool TruckForLoading;         // To select the loading truck
		
	}
	
	// Details of the excuvator if the car is Excuvator
	[System.Serializable]
	public class Excuvator{
		public bool IsForGameOver;      // Game is over after the heap is removed
		public bool IsforShiftControl;    // Control is shifted to the next car after the heap is removed
		public GameObject NextControlTobeGiven;    // The next car to take the control
		public GameObject ExcuvatorParking;      // Parking where the excuvator stops to dig
		public GameObject NexttruckParking;      // To activate the parking object of the next truck
		public GameObject ExcuvatorControlButton;    // Button to dig and drop the snow
		public GameObject ExcuvatorParkingposition;    // Rotation of the excuvator in the parking
		public bool isLeft;              // Rotate the body to the left
		public bool Isright;             // Rotate the body to the right
		public GameObject Body;
		public GameObject ExcuvatorhandSnow;     // Snow held in the hand of the excuvator
		public GameObject SnowHeapOnRoad;
		public GameObject SnowinTruck;
		public GameObject SnowToFall;
		public GameObject Truckbars;
		public int manytimes;              // Number of digs left
		public GameObject MainPivot;
	}
	
	// Details of the loading truck
	[System.Serializable]
	public class TruckForLoading{
		public GameObject ParkingTruck;      // Parking where the loading truck has to reach
	}
	
	// Details of Snow HEAP if the car is Plough Car
	[System.Serializable]
	public class Snowheap{
		public bool IsForGameOver;      // To Know about whether game is over after reaching the heap is over or not
		public bool IsforShiftControl;    // To Know whether we have to shift the controll to another car(Next car)
		public GameObject NextTruckParking;      // To activate the parking objet of the next truck
		public GameObject NextControlTobeGiven;    // To give the control which is being the truck to this variable
		public GameObject PloughTruckPosition;
		public GameObject SnowParticles;    // If any we can disable it after the task is complete
	}
	
	
	public Settings ChooseTheCar;
	public Excuvator EXCUVATOR;                // Variable will be used if we selected the excuvator
	public TruckForLoading TruckLoading;          // Variable will be used if we selected the loader truck
	public Snowheap SnowHeappsettings;            // Variable will be used if we selected the plough truck
	
	private SmoothFollow smoothfollow;
	private RaycastHit hit;
	public Camera Controllercamera;
	
	// Variable for Excuvator move
	private bool isLookingForParking;
	private bool IsreadytomoveExcuvator;
	private bool isdig;
	private bool isup;
	private bool isfall;
	private bool isback;
	private bool isrotateCamera;
	private Quaternion defaultRotation;
	private int digAmount;
	
	
	private bool stoptoexcuvate;
	
	
	
	// Use this for initialization
	
	public GameObject MainCamera;
	
	void Start () {
		// To follow the car
		smoothfollow=(SmoothFollow) GameObject.FindGameObjectWithTag("MainCamera").GetComponent("SmoothFollow");
		// For Handling the Excuvator actions
		isLookingForParking=true;
		
		MainCamera=GameObject.Find("Main Camera");
		
		
		digAmount=0;
		
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// This runs before the vehicle checks, so the road heap is removed once the dig count
		// reaches zero whichever vehicle is selected.
		if(EXCUVATOR.manytimes==0){
			Destroy(EXCUVATOR.SnowHeapOnRoad);
		}
			
		if(ChooseTheCar.Excuvator && !GameController.isGameover){       // If we have selected the excuvator
				
				Ray ray = Controllercamera.ScreenPointToRay(Input.mousePosition);
				
				// For Moving the Excuvator in the desired position
				if(isLookingForParking && Physics.Raycast(transform.position,-Vector3.up,out hit,11.0f)){   // If we have found the Parking
					Debug.Log(hit.collider.name);
					if(hit.collider.gameObject==EXCUVATOR.ExcuvatorParking){
						
						transform.position=hit.collider.gameObject.transform.position;
						transform.rotation=EXCUVATOR.ExcuvatorParkingposition.transform.rotation;
						// Kinematic keeps physics from moving the excavator off the parking spot
						// once it has snapped there.
						transform.rigidbody.isKinematic=true;
						EXCUVATOR.ExcuvatorControlButton.SetActive(true);
						// The button is shown at once, but its collider is switched on two seconds
						// later, so it can't be tapped until then.
						StartCoroutine(EnableTheButton());
						isLookingForParking=false;
						// Rotate The Camera
						isrotateCamera=true;
								
						// Move it after some time
						StartCoroutine("MoveTheExcuvator");
					}
				}
			
				// for rotating the main camera
				if(isrotateCamera){
					// Slerp by deltaTime*2 eases toward the target each frame and never exactly
					// reaches it.
					EXCUVATOR.MainPivot.transform.localRotation=Quaternion.Slerp(EXCUVATOR.MainPivot.transform.localRotation,Quaternion.Euler(0,60,0),Time.deltaTime*2);
				}
				
				// for closing the excuvate body
				if(isback){
					EXCUVATOR.Body.transform.localRotation= Quaternion.Slerp(EXCUVATOR.Body.transform.localRotation,Quaternion.Euler(0,0,0),Time.deltaTime*2);
				}
				
				// when to rotate the excuvator body
				if(IsreadytomoveExcuvator){			
					if(EXCUVATOR.isLeft){
						EXCUVATOR.Body.transform.localRotation=Quaternion.Slerp(EXCUVATOR.Body.transform.localRotation,Quaternion.Euler(0,60,0),Time.deltaTime*2);
					}
					if(EXCUVATOR.Isright){
						EXCUVATOR.Body.transform.localRotation=Quaternion.Slerp(EXCUVATOR.Body.transform.localRotation,Quaternion.Euler(0,-60,0),Time.deltaTime*2);
					}
				}
				
				// The ray is cast every frame, but a tap is read only on the frame the mouse goes
				// down.
				if(Physics.Raycast(ray,out hit) && Input.GetMouseButtonDown(0)){
					// To Dig the Snow
					if(hit.collider.gameObject==EXCUVATOR.ExcuvatorControlButton.gameObject && isdig==false && !transform.animation.IsPlaying("Excuvate")){
						transform.animation["Dig"].wrapMode=WrapMode.Once;transform.animation["Dig"].layer=1;transform.animation.Play("Dig");
						Debug.Log("dig");
						isdig=true;
						StartCoroutine("EnableTheSnow");
						StartCoroutine("MoveTheExcuvatorBack");
					}
					// To Make the Snow Fall
					if( hit.collider.gameObject==EXCUVATOR.ExcuvatorControlButton.gameObject && isfall && !transform.animation.IsPlaying("Dig")){
						transform.animation["Fall"].wrapMode=WrapMode.Once;transform.animation["Fall"].layer=1;transform.animation.Play("Fall");
						Debug.Log("Enter");
						isfall=false;
						StartCoroutine("ActivateThepartical");
						
					}
				}
			
			
				// Game Over and car will be changed after snow droped in the truck and the heap is removed from the road
				if(EXCUVATOR.IsForGameOver && EXCUVATOR.manytimes==0){
				Debug.Log("Game Over");
				stoptoexcuvate=true;
				EXCUVATOR.manytimes=-1;
				Destroy(EXCUVATOR.SnowHeapOnRoad);
				// The car controller is removed before this component destroys itself, so the
				// excavator can no longer be driven after game over.
				Destroy(transform.GetComponent<CarController>());
				GameObject.Find("UiCamera").GetComponent<GameController>().GameOverMessage(2);
				Destroy(this);
				
			 }
			 
			 // For change the Car after snow is droped in the truck 
			if(EXCUVATOR.IsforShiftControl && EXCUVATOR.manytimes==0){
				Debug.Log("Game Over");
				stoptoexcuvate=true;
				EXCUVATOR.manytimes=-1;
				Destroy(EXCUVATOR.SnowHeapOnRoad);
				EXCUVATOR.NextControlTobeGiven.rigidbody.isKinematic=false;
				EXCUVATOR.NexttruckParking.SetActive(true);
				Destroy(EXCUVATOR.ExcuvatorParking);
				smoothfollow.SetTarget(EXCUVATOR.NextControlTobeGiven.transform);
				// The excavator's child camera is switched off so the main follow camera shows the
				// next vehicle.
				transform.GetComponentInChildren<Camera>().enabled=false;
				EXCUVATOR.NextControlTobeGiven.GetComponent<CarController>().iscollided=true;
				EXCUVATOR.NextControlTobeGiven.GetComponent<CarController>().ChangeTexture();
				Destroy(transform.GetComponent<CarController>());
				EXCUVATOR.ExcuvatorControlButton.SetActive(false);
				
				if(EXCUVATOR.Truckbars){
					EXCUVATOR.Truckbars.SetActive(false);
				}
				
				Destroy(this);
				
			 }
		}
		
		if(ChooseTheCar.TruckForLoading && !GameController.isGameover){
				
				// To Know the truck is reached the Parking loading truck destination
				
				if(Physics.Raycast(transform.position,-Vector3.up,out hit,10.0f)){
					if(hit.collider.gameObject==TruckLoading.ParkingTruck){
						transform.rigidbody.isKinematic=true;
						// Game Over
						GameObject.Find("UiCamera").GetComponent<GameController>().GameOverMessage(2);
						Destroy(this);
					}
				}
				
				
		}
		
		
		
	}
	
	
	// Collider to excuvate the height in the Snow Heap only Plough truck or SnowHeap Car
	void OnTriggerEnter(Collider col){
		
		if(ChooseTheCar.Heap && !GameController.isGameover){
					
				// The plough truck is found by tag, so only one object may carry the "ploughtruck"
				// tag.
				if(col.collider.tag=="parking"){
						// For stopping the truck at the required position
						GameObject.FindGameObjectWithTag("ploughtruck").rigidbody.isKinematic=true;
						SnowHeappsettings.NextControlTobeGiven.transform.root.rigidbody.isKinematic=false;
					
						// Destroy the Parking
						Destroy(col.gameObject.GetComponent<BoxCollider>());
						Destroy(col.gameObject);
						
						//Destroying the collider of road
						Destroy(transform.GetComponent<BoxCollider>());
						Destroy(transform.GetComponent<MeshCollider>());
						Destroy(transform.GetComponent<SnowHeap>());
						
						GameObject.FindGameObjectWithTag("ploughtruck").GetComponent<CarController>().iscollided=false;
						// The camera is turned off before the rigidbody is removed, as the
						// existing comment below requires.
						GameObject.FindGameObjectWithTag("ploughtruck").GetComponentInChildren<Camera>().enabled=false;
						//First Disable the camera before destroying the rigidbody
						Destroy(this.gameObject.rigidbody);
						
						// To Destroy the snow parts
						if(SnowHeappsettings.SnowParticles){
							SnowHeappsettings.SnowParticles.SetActive(false);
						}
						
						// To Show the Settings for various options after plough the heap is over
						if(SnowHeappsettings.IsForGameOver){
							// Activate the result screen
							GameObject.Find("UiCamera").GetComponent<GameController>().GameOverMessage(2);
						}
						
						if(SnowHeappsettings.IsforShiftControl){
							// Change the object to another car to work
							// Next truck has come to push
							transform.position=col.gameObject.transform.position;
							GameObject.FindGameObjectWithTag("ploughtruck").transform.position=SnowHeappsettings.PloughTruckPosition.transform.position;
							smoothfollow.SetTarget(SnowHeappsettings.NextControlTobeGiven.transform);
							SnowHeappsettings.NextControlTobeGiven.transform.root.GetComponent<CarController>().iscollided=true;
							SnowHeappsettings.NextControlTobeGiven.transform.root.GetComponent<CarController>().ChangeTexture();
							
							SnowHeappsettings.NextTruckParking.SetActive(true);
						}
						// Removing this component ends the plough logic after the first parking
						// trigger.
						Destroy(this);
							
				}	
		}
	}
	
	IEnumerator MoveTheExcuvator(){
		yield return new WaitForSeconds(1.00f);
		IsreadytomoveExcuvator=true;
			
	}
	
	IEnumerator StopTheISback(){
		yield return new WaitForSeconds(2.0f);
		isback=false;
	}
	
	/// <summary>
	/// After 3 seconds the body starts turning back for 2 seconds, and a drop is allowed.
	/// </summary>
	IEnumerator MoveTheExcuvatorBack(){
		yield return new WaitForSeconds(3.00f);
		isback=true;
		isfall=true;
		IsreadytomoveExcuvator=false;
		StartCoroutine("StopTheISback");
	}
	

	IEnumerator EnableTheSnow(){
		// The hand snow shows halfway through the Dig clip, so a 2-second clip waits 1 second.
		yield return new WaitForSeconds(transform.animation["Dig"].clip.length/2);
		EXCUVATOR.ExcuvatorhandSnow.SetActive(true);
		DecreasetheHeapsize();
	}
	
	IEnumerator EnableTheButton(){
		yield return new WaitForSeconds(2.00f);
		EXCUVATOR.ExcuvatorControlButton.GetComponent<BoxCollider>().enabled=true;
		
	}
	
	/// <summary>
	/// The snow falls only after the whole Fall clip has played.
	/// </summary>
	IEnumerator ActivateThepartical(){
		yield return new WaitForSeconds(transform.animation["Fall"].clip.length);
		EXCUVATOR.SnowToFall.SetActive(true);
		EXCUVATOR.ExcuvatorhandSnow.SetActive(false);
		StartCoroutine("ActivateTheTruckHeap");
		StartCoroutine("BackAndReturn");
	}
	
	IEnumerator ActivateTheTruckHeap(){
		yield return new WaitForSeconds(0.7f);
		IncreaseTheHeapInTruck();
		
	}
	
	// Decreasing the Heap size in Road
	// Done after the hand of the excuvator holds the Snow
	void DecreasetheHeapsize(){
		// digAmount grows by 10 on each dig, so the heap shrinks by 10, then 20, then 30 on each
		// axis, and can go negative.
		digAmount+=10;
		EXCUVATOR.SnowHeapOnRoad.transform.localScale=new Vector3(EXCUVATOR.SnowHeapOnRoad.transform.localScale.x-digAmount,EXCUVATOR.SnowHeapOnRoad.transform.localScale.y-digAmount,EXCUVATOR.SnowHeapOnRoad.transform.localScale.z-digAmount);
	}
	
	void IncreaseTheHeapInTruck(){
		Debug.Log(digAmount);
		EXCUVATOR.SnowinTruck.SetActive(true);
		// The truck load grows by the running total digAmount, so after the second dig it rises by 20.
		EXCUVATOR.SnowinTruck.transform.localScale=new Vector3(EXCUVATOR.SnowinTruck.transform.localScale.x,EXCUVATOR.SnowinTruck.transform.localScale.y+digAmount,EXCUVATOR.SnowinTruck.transform.localScale.z);
	}
	
	
	IEnumerator BackAndReturn(){
		yield return new WaitForSeconds(1.50f);
		EXCUVATOR.SnowToFall.SetActive(false);
		transform.animation["Excuvate"].wrapMode=WrapMode.Once;transform.animation["Excuvate"].layer=1;transform.animation.Play("Excuvate");
		StartCoroutine("AgainMove");                            // To Move the excuvator again
	}
	
	/// <summary>
	/// The dig count is lowered only after the Excuvate clip ends, and not once stoptoexcuvate is
	/// set.
	/// </summary>
	IEnumerator AgainMove(){
		yield return new WaitForSeconds(transform.animation["Excuvate"].clip.length);
		if(!stoptoexcuvate){
			IsreadytomoveExcuvator=true;
			StartCoroutine("AgainDig");
		
			// for diecrement of iteration
			EXCUVATOR.manytimes--;
		}
	}
	
	IEnumerator AgainDig(){
		yield return new WaitForSeconds(0.50f);
		isdig=false;
	}
	
	
}
