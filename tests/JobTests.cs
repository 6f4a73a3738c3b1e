/*
 * Drives whole levels of the game through player input, one test a job. Each test opens a scene
 * with Player.Open, then feeds it taps, holds, drags, waits, back presses and moves of named
 * objects through Player.Do. It then checks wheel torques, transforms, animations, logged sounds
 * and calls, and what the GUI drew. PlayerPrefs and GameController's static isPaused and
 * isGameover are shared between tests, so each test opens its scene before any input. Tap and hold
 * coordinates are screen pixels with y counting from the bottom, as in the tap positions the GUI
 * stub records for each button.
 */
using UnityEngine;
using Xunit;

/// <summary>One test a job, played through the example as a player would.</summary>
public class JobTests {
	[Fact]
	public void DriveWithTheMouse () {
		Player.Open ("crane");
		Player.Do ("hold 730 100 1");
		// Motors gives one value a wheel; of the eight, only the third and fourth get the 600
		// torque while the hold lasts.
		Assert.Equal (new float[] { 0, 0, 600, 600, 0, 0, 0, 0 }, Player.Motors ("crane"));
		// The object named Gas tilts to 65 degrees about x while the hold goes on; the last
		// argument compares to one decimal place.
		Assert.Equal (65, Player.Get ("Gas").transform.localRotation.eulerAngles.x, 1);
		// Kept so the end of the test can check that the idle sound's pitch falls again once the
		// hold has ended.
		float pitch = Player.Car ("crane").carIdle_audio.pitch;
		Assert.True (pitch > 1.3f);
		// This tap shifts gear: the gear lever animation must be running, and the next hold gives
		// negative torque.
		Player.Do ("tap 720 230");
		Assert.True (Player.Get ("Gearlevel").animation.IsPlaying ("GearDownAnimation"));
		Player.Do ("hold 730 100 0.2");
		Assert.Equal (-600, Player.Wheel ("crane", 3).motorTorque);
		// A hold at x 620 brakes instead: 100 on each of the four wheels, with the motor torque
		// back to 0.
		Player.Do ("hold 620 100 0.2");
		Assert.Equal (new float[] { 100, 100, 100, 100 }, Player.Brakes ("crane"));
		Assert.Equal (0, Player.Wheel ("crane", 2).motorTorque);
		Player.Do ("wait 0.5");
		Assert.True (Player.Car ("crane").carIdle_audio.pitch < pitch);
	}

	[Fact]
	public void DriveByTouch () {
		Player.Open ("crane", touch: true);
		Player.Do ("hold 730 100 0.5");
		Assert.Equal (600, Player.Wheel ("crane", 2).motorTorque);
		Player.Do ("tap 720 230", "hold 730 100 0.2");
		Assert.Equal (-600, Player.Wheel ("crane", 2).motorTorque);
		Player.Do ("hold 620 100 0.2");
		Assert.Equal (100, Player.Wheel ("crane", 3).brakeTorque);
		// Brakes last only while held: 0.1 s after the brake hold ends, all four are back to 0.
		Player.Do ("wait 0.1");
		Assert.Equal (new float[] { 0, 0, 0, 0 }, Player.Brakes ("crane"));
	}

	[Fact]
	public void Steer () {
		Player.Open ("crane");
		CarController car = Player.Car ("crane");
		Player.Do ("drag 120 200 200 120");
		// The steering angle is 90 divided by the car's divider, compared to two decimal places,
		// and wheel 1 copies it exactly.
		Assert.Equal (90 / car.divider, car.steer, 2);
		Assert.Equal (car.steer, Player.Wheel ("crane", 1).steerAngle);
		// Once the drag is over, a 0.1 s wait returns steering and the wheels to 0.
		Player.Do ("wait 0.1");
		Assert.Equal (0, car.steer);
		Assert.Equal (0, Player.Wheel ("crane", 0).steerAngle);
	}

	[Fact]
	public void HornOnceTheEngineRuns () {
		Player.Open ("crane");
		// A horn tap straight after opening plays nothing; after two seconds the same tap logs
		// exactly one horn sound.
		Player.Do ("tap 120 300");
		Assert.Equal (0, Player.Logged ("sound: horn (crane)"));
		Player.Do ("wait 2", "tap 120 300");
		Assert.Equal (1, Player.Logged ("sound: horn (crane)"));
	}

	[Fact]
	public void CrashShowsTheGameOverDialogOnce () {
		Player.Open ("crane");
		// Moving the crane to (9, 1, 55) crashes it; after one 0.1 s wait the game-over dialog and
		// the crash sound must each appear once, not once a frame.
		Player.Do ("move crane 9 1 55", "wait 0.1");
		Assert.Equal (1, Player.Drawn ("texture gameover dialog"));
		Assert.Equal (1, Player.Logged ("sound: crash (crane)"));
	}

	[Fact]
	public void InsideCameraSwitch () {
		Player.Open ("crane");
		Camera inside = Player.Get ("InsideCamera").camera;
		// Each tap at (60, 420) toggles the inside camera; after back, which opens the exit
		// dialog, the same tap leaves it as it is.
		Player.Do ("tap 60 420");
		Assert.False (inside.enabled);
		Player.Do ("tap 60 420");
		Assert.True (inside.enabled);
		Player.Do ("back", "tap 60 420");
		Assert.True (inside.enabled);
	}

	[Fact]
	public void CraneLiftsAndDropsThenTheTrailerTakesOver () {
		Player.Open ("crane");
		GameObject truck = Player.Get ("crane"), load = Player.Get ("load");
		// Driving the crane to (3, 1, 28) snaps it to (0, 1, 30), freezes its body and shows the
		// lift button.
		Player.Do ("move crane 3 1 28");
		Assert.Equal (RigidbodyConstraints.FreezeAll, truck.rigidbody.constraints);
		Assert.Equal ("(0, 1, 30)", truck.transform.position.ToString ());
		Assert.True (Player.Get ("LiftButton").activeSelf);
		// Taps at (400, 120) reach whichever button shows there: lift first, and after the 2.1 s
		// wait a second tap makes the hook the load's parent.
		Player.Do ("tap 400 120");
		Assert.True (truck.animation.IsPlaying ("pick"));
		Assert.True (Player.Get ("CraneCamera").activeSelf);
		Player.Do ("wait 2.1", "tap 400 120");
		Assert.Equal (Player.Get ("hook").transform, load.transform.parent);
		Assert.False (truck.animation.IsPlaying ("liftDown"));
		// At (0, 1, 60) the drop button shows; dropping frees the load with mass 100 and plays
		// close, and one second later the crane's controller and Rotation are gone while the
		// trailer's run.
		Player.Do ("move crane 0 1 60");
		Assert.True (Player.Get ("DropButton").activeSelf);
		Player.Do ("tap 400 120", "wait 2.1");
		Assert.Null (load.transform.parent);
		Assert.Equal (100, load.rigidbody.mass);
		Assert.True (truck.animation.IsPlaying ("close"));
		Player.Do ("wait 1");
		Assert.Null (truck.GetComponent<CarController> ());
		Assert.Null (truck.GetComponent<Rotation> ());
		GameObject trailer = Player.Get ("trailer");
		Assert.True (trailer.GetComponent<CarController> ().enabled && trailer.GetComponent<Rotation> ().enabled);
		Assert.False (trailer.rigidbody.isKinematic);
		Assert.Equal (1, Player.Get ("TrailerArrow").transform.forward.z, 1);
	}

	[Fact]
	public void TrailerReachesTheDestination () {
		Player.Open ("crane");
		Player.CraneToDrop ();
		// Moving the trailer to (9, 1, 120) ends the level: all three bodies become kinematic and
		// the complete dialog is drawn once.
		Player.Do ("wait 1", "move trailer 9 1 120");
		Assert.True (Player.Get ("crane").rigidbody.isKinematic && Player.Get ("trailer").rigidbody.isKinematic && Player.Get ("load").rigidbody.isKinematic);
		Assert.Equal (1, Player.Drawn ("texture gamecomplete dialog"));
	}

	[Fact]
	public void ExcavatorLoadsTheTruckThenHandsOver () {
		Player.Open ("excavator");
		GameObject heap = Player.Get ("RoadHeap"), button = Player.Get ("ControlButton");
		// The excavator at (1, 1, 29) snaps to (0, -0.25, 30), turns kinematic and shows the
		// control button.
		Player.Do ("move excavator 1 1 29");
		Assert.Equal ("(0, -0.25, 30)", Player.Get ("excavator").transform.position.ToString ());
		Assert.True (Player.Get ("excavator").rigidbody.isKinematic && button.activeSelf);
		// One second after the first tap, no dig message is logged yet.
		Player.Do ("tap 400 120", "wait 1");
		Assert.Equal (0, Player.Logged ("Debug.Log: dig"));
		// Each round of tap, 3.1 s wait, tap and 4.5 s wait moves one load: after the first, the
		// heap's x scale is 30 and the truck's snow y scale 11.
		Player.Do ("wait 1", "tap 400 120", "wait 3.1", "tap 400 120", "wait 4.5");
		Assert.Equal (30, heap.transform.localScale.x);
		Assert.Equal (11, Player.Get ("TruckSnow").transform.localScale.y);
		Player.Do ("tap 400 120", "wait 3.1", "tap 400 120", "wait 4.5");
		// After the second round the heap is destroyed, which the stub's == reports as equal to
		// null, and the snow reaches 31.
		Assert.True (heap == null);
		Assert.Equal (31, Player.Get ("TruckSnow").transform.localScale.y);
		// The truck then takes over: it is marked collided, the Gas texture is named Truck, its
		// parking shows and the excavator has no car controller left.
		CarController truck = Player.Car ("truck");
		Assert.True (truck.iscollided);
		Assert.Equal ("Truck", Player.Get ("Gas").renderer.material.mainTexture.name);
		Assert.True (Player.Get ("TruckParking").activeSelf);
		Assert.Null (Player.Car ("excavator"));
	}

	[Fact]
	public void LoadingTruckParks () {
		Player.Open ("excavator");
		Player.Excavate ();
		// Parking the loaded truck at (12, 1, 80) makes it kinematic and draws the complete dialog
		// once.
		Player.Do ("move truck 12 1 80");
		Assert.True (Player.Get ("truck").rigidbody.isKinematic);
		Assert.Equal (1, Player.Drawn ("texture gamecomplete dialog"));
	}

	[Fact]
	public void PloughPushesTheHeapThenHandsOver () {
		Player.Open ("plough");
		GameObject parking = Player.Get ("HeapParking");
		// Pushing the heap to (0, 1, 40) destroys HeapParking, stops the plough at (-15, 1, 40)
		// and frees nexttruck's body; no dialog texture is expected for this hand-over.
		Player.Do ("move SnowHeap 0 1 40");
		Assert.True (parking == null);
		Assert.True (Player.Get ("plough").rigidbody.isKinematic);
		Assert.Equal ("(-15, 1, 40)", Player.Get ("plough").transform.position.ToString ());
		Assert.True (Player.Car ("nexttruck").iscollided);
		Assert.False (Player.Get ("nexttruck").rigidbody.isKinematic);
		Assert.Equal ("Excuvator", Player.Get ("Gas").renderer.material.mainTexture.name);
		Assert.True (Player.Get ("NextParking").activeSelf);
		Assert.Equal (0, Player.Drawn ("texture"));
	}

	[Fact]
	public void IntroShot () {
		Player.Open ("crane");
		Camera fall = Player.Get ("FallCamera").camera, main = Player.Get ("Main Camera").camera, ui = Player.Get ("UiCamera").camera;
		GameObject stone = Player.Get ("FallingStone");
		// Five seconds in, only the fall camera is on and the stone is below z 20; by 11.1 s the
		// other cameras are back and the stone is destroyed.
		Player.Do ("wait 5");
		Assert.True (fall.enabled && !main.enabled && !ui.enabled && !Player.Get ("InsideCamera").camera.enabled);
		Assert.True (stone.transform.position.z < 20);
		Player.Do ("wait 6.1");
		Assert.True (!fall.enabled && main.enabled && ui.enabled && Player.Get ("InsideCamera").camera.enabled);
		Assert.True (stone == null);
	}

	[Fact]
	public void GameOverDialogShowsTheResultAndRoutesItsButtons () {
		Player.Open ("crane");
		// The saved cash and coins must show as the labels 120 and 7, beside a 2 and a time
		// starting 0:0, each drawn once.
		PlayerPrefs.SetInt ("cash_level1", 120);
		PlayerPrefs.SetInt ("coins_level1", 7);
		Player.CraneToDrop ();
		Player.Do ("wait 1", "move trailer 9 1 120", "wait 2");
		Assert.Equal (3, Player.Logged ("sound: star (UiCamera)"));
		foreach (string label in new[] { "label \"2\"", "label \"120\"", "label \"7\"", "label \"0:0" })
			Assert.Equal (1, Player.Drawn (label));
		// The four taps hit the dialog's buttons: between them they load levels 6 and 0, open the
		// leaderboard and open the restart confirmation.
		Player.Do ("tap 532 130", "tap 257 130", "tap 390 210", "tap 394 130");
		Assert.Equal (1, Player.Logged ("Application.LoadLevel(6)"));
		Assert.Equal (1, Player.Logged ("Application.LoadLevel(0)"));
		Assert.Equal (1, Player.Logged ("Social.ShowLeaderboardUI()"));
		Assert.Equal (1, Player.Drawn ("texture Dialog_Restart"));
	}

	[Fact]
	public void ExitConfirmation () {
		Player.Open ("crane");
		// Back pauses the game, puts 1800 brake torque on every crane wheel and on the trailer's
		// first, and draws the exit dialog; (490, 180) resumes and (300, 180) quits.
		Player.Do ("back");
		Assert.True (GameController.isPaused);
		Assert.Equal (new float[] { 1800, 1800, 1800, 1800 }, Player.Brakes ("crane"));
		Assert.Equal (1800, Player.Wheel ("trailer", 0).brakeTorque);
		Assert.Equal (1, Player.Drawn ("texture Dialog_Exit"));
		Player.Do ("tap 490 180");
		Assert.False (GameController.isPaused);
		Assert.Equal (0, Player.Drawn ("texture Dialog_Exit"));
		Player.Do ("back", "tap 300 180");
		Assert.Equal (1, Player.Logged ("Application.Quit()"));
	}

	[Fact]
	public void RestartConfirmation () {
		Player.Open ("crane");
		// After the crash, (533, 130) opens the restart confirmation and (490, 180) closes it; the
		// second time (305, 180) confirms, loading level 5 and putting the crane back at (0, 1,
		// 0).
		Player.Do ("move crane 9 1 55", "tap 533 130", "tap 490 180");
		Assert.Equal (0, Player.Drawn ("texture Dialog_Restart"));
		Player.Do ("tap 533 130", "tap 305 180");
		Assert.Equal (1, Player.Logged ("Application.LoadLevel(5)"));
		Assert.Equal ("(0, 1, 0)", Player.Get ("crane").transform.position.ToString ());
		Assert.False (GameController.isGameover);
		Assert.Equal (0, Player.Drawn ("texture"));
	}

	[Fact]
	public void CarSelectionFillsTheScreen () {
		Player.Open ("select");
		// The background inset is 800 by 480 pixels, centred on (0, 0).
		Assert.Equal ("(-400, -240, 800, 480)", Player.Get ("Background").guiTexture.pixelInset.ToString ());
		Assert.Equal (ScreenOrientation.LandscapeLeft, Screen.orientation);
	}

	[Fact]
	public void FollowCamera () {
		Player.Open ("plough");
		Transform camera = Player.Get ("Main Camera").transform;
		// With the plough at (3, 1, 0), the camera sits (0, 5, -10) from it and looks down and
		// forward.
		Player.Do ("move plough 3 1 0");
		Assert.Equal ("(3, 6, -10)", camera.position.ToString ());
		Assert.True (camera.forward.y < 0 && camera.forward.z > 0);
		// Once the heap is pushed, the camera is at (15, 6, -10) after a 0.1 s wait.
		Player.Do ("move SnowHeap 0 1 40", "wait 0.1");
		Assert.Equal ("(15, 6, -10)", camera.position.ToString ());
	}
}
