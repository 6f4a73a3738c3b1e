/*
 * Checks gameplay rules through Player. Each test opens a level, feeds taps, drags, holds, waits
 * and moves, then asserts on torques, steering, the game-over flag, sounds and drawn GUI items.
 * Looping tests reopen the level on every pass and rely on Open to reset the scene and the log.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests {
	[Fact]
	public void GearFlipsBackFourWheelDriveTurnsTheFrontAndBrakeTakesEveryMotor () {
		Player.Open ("crane");
		// Four-wheel drive is set after opening but before any input, so the hold is expected to
		// put 600 on wheels 0 to 3 and nothing on wheels 4 to 7.
		Player.Car ("crane").isFourWheelDrive = true;
		Player.Do ("tap 720 230", "tap 720 230", "hold 730 100 0.2");
		Assert.Equal (new float[] { 600, 600, 600, 600, 0, 0, 0, 0 }, Player.Motors ("crane"));
		// Dragging off the pedal and then holding at (620,100) is expected to give brake 100 on
		// each of the four wheels and zero motor torque on all eight.
		Player.Do ("drag 730 100 400 300", "wait 0.1", "hold 620 100 0.2");
		Assert.Equal (new float[] { 100, 100, 100, 100 }, Player.Brakes ("crane"));
		Assert.Equal (new float[] { 0, 0, 0, 0, 0, 0, 0, 0 }, Player.Motors ("crane"));
	}

	[Fact]
	public void OnlyTheTouchPathReleasesGasWhenTheFingerLiftsOffThePedal () {
		foreach (bool touch in new[] { true, false }) {
			Player.Open ("crane", touch);
			Player.Do ("drag 730 100 400 300", "wait 0.1");
			// With touch on, lifting off the pedal is expected to drop wheel 2 to 0. Without
			// touch, it keeps 600.
			Assert.Equal (touch ? 0 : 600, Player.Wheel ("crane", 2).motorTorque);
		}
	}

	[Fact]
	public void SteeringStopsAtItsLimitsAndOnlyFromTheWheel () {
		Player.Open ("crane");
		CarController car = Player.Car ("crane");
		car.maxSteer = 10;
		Input.Press (120, 200);
		Scene.Frames (1);
		// The finger circles (120,120) at radius 80 in 30-degree steps up to 720 degrees, which is
		// two full turns. Total rotation is still expected to stop at 270, with steer at maxSteer
		// 10.
		for (int degrees = 30; degrees <= 720; degrees += 30) {
			double radians = degrees * System.Math.PI / 180;
			Input.Move (120 + 80 * (float)System.Math.Sin (radians), 120 + 80 * (float)System.Math.Cos (radians));
			Scene.Frames (1);
		}
		Assert.Equal (270, car.totalRotation, 1);
		Assert.Equal (10, car.steer);
		Input.Release ();
		Scene.Frames (1);
		// Dragging from (120,200) to (40,120) is a quarter turn, so steer should be -90/divider. A
		// drag starting at (300,300) should leave steer at 0.
		Player.Do ("drag 120 200 40 120");
		Assert.Equal (-90 / car.divider, car.steer, 2);
		Player.Do ("drag 300 300 400 200");
		Assert.Equal (0, car.steer);
	}

	[Fact]
	public void CrashRules () {
		Player.Open ("crane");
		Player.Do ("move load 9 2.5 60", "wait 0.1");
		Assert.False (GameController.isGameover);
		Player.Open ("plough");
		Player.Do ("move plough 0 1 5.5", "wait 0.1");
		Assert.False (GameController.isGameover);
		// Only the plough's second move ends the game. The crash sound is expected once for the
		// plough and never for nexttruck.
		Player.Do ("move plough 13 1 -3", "wait 0.1");
		Assert.True (GameController.isGameover);
		Assert.Equal (1, Player.Logged ("sound: crash (plough)"));
		Assert.Equal (0, Player.Logged ("sound: crash (nexttruck)"));
	}

	[Fact]
	public void LevelIndexBranches () {
		Player.Open ("crane", index: 3);
		Player.CraneToDrop ();
		Assert.Equal (1, Player.Drawn ("texture gamecomplete dialog"));
		Assert.False (Player.Car ("trailer").enabled);
		Player.Open ("plough", index: 23, gameOver: true);
		Player.Do ("move SnowHeap 0 1 40");
		Assert.Equal (0, Player.Drawn ("button Button_Next"));
		Assert.Equal (1, Player.Drawn ("button Button_Restart_onpause (484.9,"));
		// Index 23 with gameOver is expected to draw no Next button, a restart button at x 484.9
		// and a "20" label.
		Assert.Equal (1, Player.Drawn ("label \"20\""));
	}

	[Fact]
	public void StarsByTime () {
		foreach (int seconds in new[] { 61, 121 }) {
			Player.Open ("plough", gameOver: true);
			Player.Do ("wait " + seconds, "move SnowHeap 0 1 40", "wait 2");
			// 61 seconds is expected to log two star sounds and 121 seconds one, since the test
			// switches at 120.
			Assert.Equal (seconds < 120 ? 2 : 1, Player.Logged ("sound: star (UiCamera)"));
		}
	}

	[Fact]
	public void GameOverOptionEndsTheLevelInsteadOfHandingOver () {
		Player.Open ("excavator", gameOver: true);
		Player.Excavate ();
		Assert.Null (Player.Car ("excavator"));
		Assert.False (Player.Car ("truck").iscollided);
		Assert.Equal (1, Player.Drawn ("texture gamecomplete dialog"));
		Assert.Equal (1, Player.Drawn ("label \"0:"));
		Player.Open ("plough", gameOver: true);
		Player.Do ("move SnowHeap 0 1 40");
		Assert.Equal ("(0, 1, 0)", Player.Get ("plough").transform.position.ToString ());
		Assert.False (Player.Car ("nexttruck").iscollided);
		Assert.Equal (1, Player.Drawn ("texture gamecomplete dialog"));
	}

	[Fact]
	public void TyresTurnWithTheWheelsButAChainVehiclePlaysItsClip () {
		Player.Open ("crane");
		Player.Do ("rpm crane 100", "wait 0.1");
		// 100 rpm is 600 degrees per second, so in 0.1 seconds tyre 7 should turn 60 degrees.
		Assert.Equal (60, Player.Get ("craneTyre7").transform.localRotation.eulerAngles.x, 1);
		Player.Open ("excavator");
		Player.Do ("rpm excavator 100", "wait 0.1");
		Assert.True (Player.Get ("excavator").animation.IsPlaying ("chainAnimation"));
		// The chain clip speed is expected to be rpm times 6 times deltaTime, while tyre 7 stays
		// at 0.
		Assert.Equal (100 * 6 * Time.deltaTime, Player.Get ("excavator").animation ["chainAnimation"].speed, 3);
		Assert.Equal (0, Player.Get ("excavatorTyre7").transform.localRotation.eulerAngles.x);
	}
}
