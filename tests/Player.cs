/*
 * Drives the example's scenes the way a player would. Open clears Engine.log before opening a
 * level, and Do passes typed commands to Scene.Run. The other helpers read back objects, wheel
 * torques, logged lines and drawn GUI items for assertions. Test parallelization is disabled
 * because all tests share static state such as Engine.log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Plays the example's levels with the commands a player types.</summary>
static class Player {
	public static void Open (string level, bool touch = false, int index = 5, bool gameOver = false) {
		// Clearing first makes Logged count only lines written since this level opened, so a test
		// that reopens levels starts each count at zero.
		Engine.log.Clear ();
		Scene.Open (level, touch, index, gameOver);
	}

	public static void Do (params string[] commands) {
		// Commands run strictly in array order, and an empty call runs nothing.
		foreach (string command in commands)
			Scene.Run (command);
	}

	public static GameObject Get (string name) { return Scene.Find (name); }
	public static CarController Car (string name) { return Get (name).GetComponent<CarController> (); }
	/// <summary>
	/// Wheels are found by concatenated name, so Wheel("crane", 2) looks up "craneWheel2".
	/// </summary>
	public static WheelCollider Wheel (string car, int index) { return Get (car + "Wheel" + index).GetComponent<WheelCollider> (); }
	/// <summary>
	/// Motors reads eight wheels (0 to 7) but Brakes reads only four (0 to 3).
	/// </summary>
	public static float[] Motors (string car) { return Enumerable.Range (0, 8).Select (i => Wheel (car, i).motorTorque).ToArray (); }
	public static float[] Brakes (string car) { return Enumerable.Range (0, 4).Select (i => Wheel (car, i).brakeTorque).ToArray (); }
	/// <summary>
	/// Logged needs an exact line match, while Drawn matches any entry starting with the given
	/// prefix.
	/// </summary>
	public static int Logged (string line) { return Engine.log.Count (l => l == line); }
	public static int Drawn (string start) { return GUI.drawn.Count (d => d.StartsWith (start)); }

	public static void CraneToDrop () {
		Do ("move crane 0 1 30", "tap 400 120", "wait 2.1", "move crane 0 1 60", "tap 400 120", "wait 3.1");
	}

	public static void Excavate () {
		Do ("move excavator 0 1 30", "wait 2");
		// After one move and wait, the tap/wait cycle runs twice.
		for (int i = 0; i < 2; i++)
			Do ("tap 400 120", "wait 3.1", "tap 400 120", "wait 4.5");
	}
}
