// The host's part, in place of the Unity engine that loads the game: builds a level's objects as
// its scene holds them, runs frames through the stand-in, and takes the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds one level's build in statics: Open resets the run and calls Build, Build fills named and
/// tappable, and Run turns each command into pointer or key input and frames through Frames.
/// </summary>
public static class Scene {
	static string level;
	static bool gameOverOption;
	/// <summary>
	/// The HUD camera of the last driving level built; Vehicle and the level builders store it, so
	/// Build makes it before calling them.
	/// </summary>
	static Camera hud;
	static GameObject horn;
	static FallingStone intro;
	/// <summary>
	/// Maps a name to the first object Make created with it; a later object of the same name is not
	/// added.
	/// </summary>
	static Dictionary<string, GameObject> named = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Every Button and the gear lever, in creation order; Main prints their screen points.
	/// </summary>
	static List<GameObject> tappable = new List<GameObject> ();
	/// <summary>
	/// True after a hold or a drag has left the pointer down.
	/// </summary>
	static bool holding;

	/// <summary>
	/// Returns 1 with the usage line when the first argument is not one of the four levels, or when
	/// --level has no integer after it; the level index otherwise stays 5.
	/// </summary>
	public static int Main (string[] args) {
		// at must be above 0: at 0, "--level" would be the level name and already fail the name
		// check. For "crane --level", at is 1 and at + 1 is 2, which is not below the length 2, so
		// usage is printed.
		int index = 5, at = Array.IndexOf (args, "--level");
		if (args.Length == 0 || !new[] { "crane", "excavator", "plough", "select" }.Contains (args [0]) || (at > 0 && (at + 1 >= args.Length || !int.TryParse (args [at + 1], out index)))) {
			Console.WriteLine ("usage: crane|excavator|plough|select [--touch] [--level N] [--gameover]");
			return 1;
		}
		Open (args [0], args.Contains ("--touch"), index, args.Contains ("--gameover"));
		// For select, tappable stays empty and nothing prints.
		foreach (GameObject g in tappable) {
			Vector3 p = hud.WorldToScreenPoint (g.transform.position);
			Console.WriteLine ("tap " + g.name + " at " + (int)p.x + " " + (int)p.y + (g.activeInHierarchy ? "" : " (hidden)"));
		}
		string line;
		// Each input line is one command; end of input returns 0.
		while ((line = Console.ReadLine ()) != null)
			Run (line);
		return 0;
	}

	/// <summary>Starts a run: touch runs as on Android, else as in the editor; --gameover ends a level where control would pass on.</summary>
	public static void Open (string name, bool touch, int index, bool gameOver) {
		// A new run of the game starts with no preferences and the statics unset.
		PlayerPrefs.DeleteAll ();
		// lookAttruck is static, so without this a value set in an earlier Open would carry into
		// the new run.
		CraneController.lookAttruck = false;
		Application.platform = touch ? RuntimePlatform.Android : RuntimePlatform.WindowsEditor;
		// Frames compares a LoadLevel request against this index to decide whether to rebuild.
		Application.loadedLevel = index;
		level = name;
		gameOverOption = gameOver;
		holding = false;
		// Lets go of the pointer so no press carries over into the new scene.
		Input.Release ();
		Build ();
	}

	/// <summary>
	/// Frames calls this again on a restart, so named, tappable and intro are cleared before any
	/// object is made.
	/// </summary>
	static void Build () {
		Engine.NewScene ();
		named.Clear ();
		tappable.Clear ();
		intro = null;
		// The select level has only its background; one frame runs so its components have had
		// Start before any command.
		if (level == "select") {
			GameObject bg = Make ("Background", new Vector3 (0.5f, 0.5f, 0));
			bg.tag = "bg1";
			bg.AddComponent<GUITexture> ();
			bg.AddComponent<CarSelectionSceneMultiresolution> ();
			Engine.Frame ();
			return;
		}
		// The HUD camera sits 1000 units up, and Button places each control at 1000 plus its y.
		hud = Make ("HudCamera", new Vector3 (0, 1000, 0)).AddComponent<Camera> ();
		Button ("Gas", 730, 100, 15, 15).AddComponent<Renderer> ();
		Button ("Break", 620, 100, 8, 8).AddComponent<Renderer> ();
		GameObject gear = Make ("gear", new Vector3 (720, 1230, 10));
		GameObject lever = Make ("Gearlevel", Vector3.zero, gear);
		Box (lever, 40, 60, 1);
		// Made with Make rather than Button, so it is added to tappable here.
		tappable.Add (lever);
		Animate (lever, "GearUpAnimation", 0.3f, "GearDownAnimation", 0.3f);
		Make ("Gear_Base", new Vector3 (0, -40, 0), gear);
		// Rotation finds the wheel with GameObject.Find("Steering"), so this name has to stay as
		// it is.
		Button ("Steering", 120, 120, 160, 160);
		// Kept in horn because Vehicle gives it to every car, so it must exist before the level
		// builders run.
		horn = Button ("Horn", 120, 300, 50, 50);
		GameObject main = Make ("Main Camera", Vector3.zero);
		main.tag = "MainCamera";
		main.AddComponent<Camera> ();
		SmoothFollow follow = main.AddComponent<SmoothFollow> ();
		// Main allows only four levels and select returned earlier, so any other level here is
		// plough.
		if (level == "crane")
			follow.target = Crane ();
		else if (level == "excavator")
			follow.target = Excavator ();
		else
			follow.target = Plough ();
		GameObject ui = Make ("UiCamera", Vector3.zero);
		ui.AddComponent<Camera> ();
		ui.AddComponent<AudioSource> ();
		// GameController plays its star sound through audio, the AudioSource added on this same
		// object just before.
		ui.AddComponent<GameController> ().starSound = new AudioClip ("star", 0.5f);
		// Only Crane sets intro; its cameras are wired here because the main and UI cameras are
		// made after the builder has run.
		if (intro) {
			intro.mainCamera = main.camera;
			intro.uiCamera = ui.camera;
		}
		// One frame runs Start on every component before the first command.
		Engine.Frame ();
	}

	/// <summary>
	/// Builds the crane level and returns the player's truck for the camera to follow; every object
	/// CraneController, Destination and FallingStone need is made here and handed to them.
	/// </summary>
	static Transform Crane () {
		CarController truck = Vehicle ("crane", "Player", new Vector3 (0, 1, 0), true);
		Animate (truck.gameObject, "pick", 2f, "liftDown", 2f, "close", 1f);
		GameObject load = Make ("load", new Vector3 (6, 1, 30));
		Box (load, 2, 2, 2);
		load.AddComponent<Fallingdown> ();
		Make ("carnePickPosition", new Vector3 (0, 1, 30));
		Make ("carnedropPosition", new Vector3 (0, 1, 60));
		CarController trailer = Vehicle ("trailer", "trailer", new Vector3 (9, 1, 60), true);
		// The trailer keeps its CarController and Rotation, but both are disabled and its body is
		// kinematic.
		trailer.enabled = trailer.GetComponent<Rotation> ().enabled = false;
		trailer.rigidbody.isKinematic = trailer.isTrailer = true;
		Destination destination = trailer.gameObject.AddComponent<Destination> ();
		destination.Hcamera = hud;
		destination.truck = truck.gameObject;
		destination.trailer = trailer.gameObject;
		destination.machine = load;
		CraneController crane = truck.gameObject.AddComponent<CraneController> ();
		crane.Hcamera = hud;
		crane.load = load;
		crane.parentObject = Make ("hook", new Vector3 (4, 4, 0), truck.gameObject);
		// The lift and drop buttons share one spot and both start hidden.
		crane.liftButton = Button ("LiftButton", 400, 120, 120, 60, false);
		crane.DrobButton = Button ("DropButton", 400, 120, 120, 60, false);
		crane.CraneCam = Make ("CraneCamera", new Vector3 (0, 8, -10), truck.gameObject);
		crane.CraneCam.AddComponent<Camera> ();
		crane.trailer = crane.trailerBack = trailer.gameObject;
		// Only the pick parking starts shown; the drop and destination parkings start hidden.
		crane.pickParking = Parking ("loadParking", 0, 30, true);
		crane.dropParking = Parking ("unloadParking", 0, 60, false);
		// The same destination parking goes to both the crane and the trailer.
		crane.DestinationParking = trailer.trucktarget = Parking ("destinationParking", 9, 120, false);
		crane.cranearrow = Make ("CraneArrow", new Vector3 (0, 4, 0), truck.gameObject);
		crane.trailerarrow = trailer.truckerrow = Make ("TrailerArrow", new Vector3 (0, 4, 0), trailer.gameObject);
		Button ("CameraSwitch", 60, 420, 60, 60).AddComponent<CameraSwitch> ().hcamera = hud;
		intro = Make ("FallingStone", new Vector3 (0, 30, 20)).AddComponent<FallingStone> ();
		intro.fallingObject = intro.gameObject;
		intro.fallCamera = Make ("FallCamera", new Vector3 (0, 30, 5)).AddComponent<Camera> ();
		intro.secondCamera = truck.GetComponentInChildren<Camera> ();
		return truck.transform;
	}

	static Transform Excavator () {
		CarController digger = Vehicle ("excavator", "Player", new Vector3 (0, 1, 0), true);
		digger.CT = CarController.ControlsTexture.Excuvator;
		digger.SetStyleofvehicle = CarController.SetCarStyle.Chain;
		Animate (digger.gameObject, "chainAnimation", 1f, "Dig", 2f, "Fall", 1f, "Excuvate", 1f);
		// Tagged Player like the excavator but not controlled, and kinematic.
		CarController truck = Vehicle ("truck", "Player", new Vector3 (12, 1, 30), false);
		truck.rigidbody.isKinematic = true;
		Detection loading = truck.gameObject.AddComponent<Detection> ();
		loading.Controllercamera = hud;
		loading.ChooseTheCar.TruckForLoading = true;
		loading.TruckLoading.ParkingTruck = Parking ("TruckParking", 12, 80, false);
		Detection detection = digger.gameObject.AddComponent<Detection> ();
		detection.Controllercamera = hud;
		detection.ChooseTheCar.Excuvator = true;
		Detection.Excuvator e = detection.EXCUVATOR;
		// Exactly one of these two flags is set, chosen by --gameover.
		e.IsForGameOver = gameOverOption;
		e.IsforShiftControl = !gameOverOption;
		e.NextControlTobeGiven = truck.gameObject;
		e.NexttruckParking = loading.TruckLoading.ParkingTruck;
		e.ExcuvatorParking = Parking ("ExcavatorParking", 0, 30, true);
		e.ExcuvatorParkingposition = Make ("ExcavatorPose", new Vector3 (0, 0, 30));
		e.ExcuvatorParkingposition.transform.rotation = Quaternion.Euler (0, 90, 0);
		e.ExcuvatorControlButton = Button ("ControlButton", 400, 120, 120, 60, false);
		// The control button starts hidden with its collider off, so a raycast cannot hit it.
		e.ExcuvatorControlButton.GetComponent<BoxCollider> ().enabled = false;
		e.isLeft = true;
		e.Body = Make ("Body", new Vector3 (0, 1, 0), digger.gameObject);
		e.ExcuvatorhandSnow = Make ("HandSnow", new Vector3 (0, 1, 5), e.Body);
		e.SnowHeapOnRoad = Make ("RoadHeap", new Vector3 (-6, 1, 30));
		e.SnowHeapOnRoad.transform.localScale = new Vector3 (40, 40, 40);
		e.SnowinTruck = Make ("TruckSnow", new Vector3 (0, 1.5f, -2), truck.gameObject);
		e.SnowToFall = Make ("FallingSnow", new Vector3 (12, 4, 28));
		e.Truckbars = Make ("Truckbars", new Vector3 (0, 1.5f, -2), truck.gameObject);
		e.manytimes = 2;
		e.MainPivot = Make ("MainPivot", Vector3.zero);
		// The snow in the hand, in the truck and falling all start inactive.
		e.ExcuvatorhandSnow.SetActive (false);
		e.SnowinTruck.SetActive (false);
		e.SnowToFall.SetActive (false);
		return digger.transform;
	}

	/// <summary>
	/// The plough is tagged ploughtruck; the next truck is the one tagged Player, uncontrolled and
	/// kinematic.
	/// </summary>
	static Transform Plough () {
		CarController plough = Vehicle ("plough", "ploughtruck", new Vector3 (0, 1, 0), true);
		CarController next = Vehicle ("nexttruck", "Player", new Vector3 (15, 1, 0), false);
		next.rigidbody.isKinematic = true;
		next.CT = CarController.ControlsTexture.Excuvator;
		GameObject heap = Make ("SnowHeap", new Vector3 (0, 1, 10));
		Box (heap, 4, 2, 2);
		heap.AddComponent<MeshCollider> ();
		heap.AddComponent<SnowHeap> ();
		heap.AddComponent<Rigidbody> ().mass = 500;
		Detection detection = heap.AddComponent<Detection> ();
		detection.Controllercamera = hud;
		detection.ChooseTheCar.Heap = true;
		Detection.Snowheap s = detection.SnowHeappsettings;
		s.IsForGameOver = gameOverOption;
		s.IsforShiftControl = !gameOverOption;
		s.NextTruckParking = Parking ("NextParking", 15, 60, false);
		s.NextControlTobeGiven = next.gameObject;
		s.PloughTruckPosition = Make ("PloughAside", new Vector3 (-15, 1, 40));
		s.SnowParticles = Make ("SnowParticles", new Vector3 (0, 1, 10));
		GameObject parking = Make ("HeapParking", new Vector3 (0, 1, 40));
		// Unlike Parking, this trigger is not hidden and sits at y 1, and it is found by its
		// parking tag.
		parking.tag = "parking";
		Box (parking, 6, 2, 4).isTrigger = true;
		return plough.transform;
	}

	/// <summary>A vehicle with its body, a cab tagged Collider, an inside camera, eight wheels and tyres.</summary>
	static CarController Vehicle (string name, string tag, Vector3 position, bool controlled) {
		GameObject v = Make (name, position);
		v.tag = tag;
		Box (v, 4, 2, 8);
		v.AddComponent<Rigidbody> ().mass = 2000;
		v.AddComponent<AudioSource> ();
		Make ("InsideCamera", new Vector3 (0, 1.5f, 1), v).AddComponent<Camera> ();
		GameObject cab = Make ("Cab", new Vector3 (0, 1.2f, 2.5f), v);
		cab.tag = "Collider";
		Box (cab, 3, 1.2f, 2);
		// The wheel turns before the car reads its steer in the same frame.
		v.AddComponent<Rotation> ();
		CarController car = v.AddComponent<CarController> ();
		car.wheels = new Transform[8];
		// tyre and trailerTyres are one array, so filling tyre fills both.
		car.tyre = car.trailerTyres = new Transform[8];
		for (int i = 0; i < 8; i++) {
			// Even i go left at x -2 and odd i right at x 2, and each pair steps 2 back along z: i
			// 0 is at (-2, -0.5, 3), i 7 at (2, -0.5, -3).
			Vector3 at = new Vector3 (i % 2 == 0 ? -2 : 2, -0.5f, 3 - i / 2 * 2);
			// A wheel and its tyre share a position; only the wheel gets a WheelCollider.
			car.wheels [i] = Make (name + "Wheel" + i, at, v).transform;
			car.wheels [i].gameObject.AddComponent<WheelCollider> ();
			car.tyre [i] = Make (name + "Tyre" + i, at, v).transform;
		}
		car.frdisks = new[] { Make (name + "Disk0", new Vector3 (-2, -0.5f, 3), v).transform, Make (name + "Disk1", new Vector3 (2, -0.5f, 3), v).transform };
		car.hcamera = hud;
		car.hornButton = horn;
		car.hornSound = new AudioClip ("horn", 1f);
		car.crashsound = new AudioClip ("crash", 1f);
		car.enginePower = 1000;
		// Only a vehicle built as controlled starts with iscollided true.
		car.iscollided = controlled;
		return car;
	}

	/// <summary>
	/// The position is local, so with a parent it is an offset from the parent.
	/// </summary>
	static GameObject Make (string name, Vector3 localPosition, GameObject parent = null) {
		GameObject g = new GameObject (name);
		if (parent)
			g.transform.parent = parent.transform;
		g.transform.localPosition = localPosition;
		// Names repeat across vehicles (InsideCamera, Cab), so in the excavator level Find("Cab")
		// gives the excavator's cab, which is made before the truck's.
		named.TryAdd (name, g);
		return g;
	}

	static BoxCollider Box (GameObject g, float x, float y, float z) {
		BoxCollider box = g.AddComponent<BoxCollider> ();
		box.size = new Vector3 (x, y, z);
		return box;
	}

	/// <summary>An on-screen control at screen point (x, y), seen through the HUD camera.</summary>
	static GameObject Button (string name, float x, float y, float width, float height, bool shown = true) {
		GameObject g = Make (name, new Vector3 (x, 1000 + y, 10));
		Box (g, width, height, 1);
		// A hidden button still joins tappable, so Main lists it marked hidden.
		g.SetActive (shown);
		tappable.Add (g);
		return g;
	}

	/// <summary>A parking marker on the ground, found by the vehicles' downward probes.</summary>
	static GameObject Parking (string name, float x, float z, bool shown) {
		GameObject g = Make (name, new Vector3 (x, -0.25f, z));
		Box (g, 6, 0.5f, 10).isTrigger = true;
		g.SetActive (shown);
		return g;
	}

	/// <summary>
	/// clips alternates name and length, as in Animate(g, "pick", 2f, "liftDown", 2f); each length
	/// must be a float, because unboxing an int or a double as float throws.
	/// </summary>
	static void Animate (GameObject g, params object[] clips) {
		Animation animation = g.AddComponent<Animation> ();
		for (int i = 0; i < clips.Length; i += 2)
			animation.AddClip (new AnimationClip ((string)clips [i], (float)clips [i + 1]), (string)clips [i]);
	}

	/// <summary>Runs frames; a load of the loaded scene restarts the level, another index was only printed.</summary>
	public static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			Engine.Frame ();
			// The request is cleared after every frame, so one not met does not act later; Build's
			// NewScene also resets the level time.
			if (Engine.levelToLoad == Application.loadedLevel)
				Build ();
			Engine.levelToLoad = -1;
		}
	}

	static float Number (string word) {
		// Invariant culture, so "0.5" parses whatever the locale; a non-number throws
		// FormatException, which Run reports.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	public static GameObject Find (string name) {
		GameObject g;
		// The !g test also turns a destroyed object into the not-found message.
		if (!named.TryGetValue (name, out g) || !g)
			throw new KeyNotFoundException ("no object named " + name);
		return g;
	}

	/// <summary>One command of the player's.</summary>
	public static void Run (string line) {
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		// A name may hold spaces: it is all the words between the command and its numbers.
		int numbers = w [0] == "move" ? 3 : w [0] == "rpm" ? 1 : 0;
		// Only when there are extra words: "move Main Camera 1 2 3" splits into six words, 6 > 3 +
		// 2, so the words become move, "Main Camera", 1, 2, 3.
		if ((w [0] == "show" || numbers > 0) && w.Length > numbers + 2)
			w = new[] { w [0], string.Join (" ", w.Skip (1).Take (w.Length - 1 - numbers)) }.Concat (w.Skip (w.Length - numbers)).ToArray ();
		// A hold or a drag keeps the finger down while the player only looks.
		if (holding && w [0] != "show" && w [0] != "screen") {
			holding = false;
			Input.Release ();
			// One frame with the pointer up lets the release register before the new command.
			Frames (1);
		}
		try {
			// The key pairs the command with its argument count, so "tap 10" becomes tap/1 and
			// gets the usage line.
			switch (w [0] + "/" + (w.Length - 1)) {
			// The press shows as GetMouseButtonDown in the first frame and the release as
			// GetMouseButtonUp in the second.
			case "tap/2":
				Input.Press (Number (w [1]), Number (w [2]));
				Frames (1);
				Input.Release ();
				Frames (1);
				break;
			case "hold/3":
				Input.Press (Number (w [1]), Number (w [2]));
				// Seconds become frames of Engine.step, at least one: hold 100 200 1.5 runs 75
				// frames, and 0.001 runs 1.
				Frames (Math.Max (1, (int)Math.Round (Number (w [3]) / Engine.step)));
				holding = true;
				break;
			case "drag/4":
				float x = Number (w [1]), y = Number (w [2]), x2 = Number (w [3]), y2 = Number (w [4]);
				Input.Press (x, y);
				Frames (1);
				// Ten equal steps, the last landing exactly on the end point: drag 0 0 100 0 moves
				// to x 10, 20, and so on to 100.
				for (int i = 1; i <= 10; i++) {
					Input.Move (x + (x2 - x) * i / 10, y + (y2 - y) * i / 10);
					Frames (1);
				}
				holding = true;
				break;
			case "back/0":
				// The key counts for the next frame only, as BeginFrame clears it.
				Input.PressKey (KeyCode.Escape);
				Frames (1);
				break;
			case "wait/1":
				// No minimum here: wait 0.005 gives 0.25 frames, which rounds to 0, so no frame
				// runs.
				Frames ((int)Math.Round (Number (w [1]) / Engine.step));
				break;
			case "move/4":
				Find (w [1]).transform.position = new Vector3 (Number (w [2]), Number (w [3]), Number (w [4]));
				Frames (1);
				break;
			case "rpm/2":
				// Only direct children with a WheelCollider change; no frame runs, so the value
				// first acts in the next command's frames.
				Transform vehicle = Find (w [1]).transform;
				for (int i = 0; i < vehicle.childCount; i++)
					if (vehicle.GetChild (i).GetComponent<WheelCollider> ())
						vehicle.GetChild (i).GetComponent<WheelCollider> ().rpm = Number (w [2]);
				break;
			case "screen/0":
				// Lists what OnGUI drew in the last frame; the list is cleared at the start of
				// each frame's GUI pass.
				foreach (string drawn in GUI.drawn)
					Console.WriteLine (drawn);
				break;
			case "show/1":
				Show (Find (w [1]).transform, "");
				break;
			default:
				Console.WriteLine ("unknown command: " + line + " (tap X Y, hold X Y SECONDS, drag X1 Y1 X2 Y2, back, wait SECONDS, move NAME X Y Z, rpm NAME VALUE, screen, show NAME)");
				break;
			}
		} catch (FormatException) {
			Console.WriteLine ("not a number in: " + line);
		} catch (KeyNotFoundException e) {
			Console.WriteLine (e.Message);
		}
	}

	/// <summary>
	/// Prints the object, then each child, indented two spaces more per level.
	/// </summary>
	static void Show (Transform t, string indent) {
		Console.WriteLine (indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " at " + t.position + " rotation " + t.rotation.eulerAngles + " scale " + t.localScale + (t.parent ? " parent " + t.parent.name : ""));
		foreach (Component c in t.gameObject.GetComponents<Component> ()) {
			string state = null;
			// Each component prints under the first type it matches, so the specific types come
			// before Behaviour.
			if (c is Rigidbody r)
				state = "mass " + r.mass + " kinematic " + r.isKinematic + " constraints " + r.constraints;
			else if (c is WheelCollider wc)
				state = "motor " + wc.motorTorque + " brake " + wc.brakeTorque + " steer " + wc.steerAngle + " rpm " + wc.rpm;
			else if (c is AudioSource a)
				state = "clip " + a.clip + " pitch " + a.pitch.ToString ("0.00") + " playing " + a.isPlaying;
			else if (c is Animation an)
				state = "playing " + string.Join (",", an.Playing);
			else if (c is Collider col)
				state = "enabled " + col.enabled;
			else if (c is Renderer ren)
				state = "texture " + ren.material.mainTexture;
			else if (c is GUITexture gt)
				state = "pixelInset " + gt.pixelInset + " screen " + Screen.width + "x" + Screen.height + " " + Screen.orientation;
			else if (c is CarController car)
				state = "enabled " + car.enabled + " iscollided " + car.iscollided + " steer " + car.steer + " forward gear " + car.isForwardGear;
			else if (c is Behaviour b)
				state = "enabled " + b.enabled;
			// A component matching none of the types, such as a Transform, prints no line.
			if (state != null)
				Console.WriteLine (indent + "  " + c.GetType ().Name + " " + state);
		}
		for (int i = 0; i < t.childCount; i++)
			Show (t.GetChild (i), indent + "  ");
	}
}
