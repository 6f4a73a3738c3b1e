using UnityEngine;

/// <summary>
/// On the UiCamera: holds the game-over and pause state, owns and draws the three dialogs, answers
/// their buttons and the phone's back key.
/// </summary>
public class GameController : MonoBehaviour {
	public static bool isGameover;
	public static bool isPaused;
	public AudioClip starSound;
	GameOverDialog gameOverDialog;
	ConfirmationExitDialog exitDialog;
	ConfirmationRestartDialog restartDialog;

	void Start () {
		isGameover = false;
		isPaused = false;
		gameOverDialog = new GameOverDialog ();
		exitDialog = new ConfirmationExitDialog ();
		restartDialog = new ConfirmationRestartDialog ();
		gameOverDialog.Button_Restart_OnClick += restartDialog.Show;
		gameOverDialog.Button_MainMenu_OnClick += () => Application.LoadLevel (0);
		gameOverDialog.Button_Next_OnClick += () => Application.LoadLevel (Application.loadedLevel + 1);
		gameOverDialog.Leader_board += Social.ShowLeaderboardUI;
		gameOverDialog.Audio_Star += () => audio.PlayOneShot (starSound);
		restartDialog.Restart_Button_Yes_OnClick += () => Application.LoadLevel (Application.loadedLevel);
		restartDialog.Restart_Button_No_OnClick += restartDialog.Hide;
		exitDialog.Exit_Button_Yes_OnClick += Application.Quit;
		exitDialog.Exit_Button_No_OnClick += () => {
			exitDialog.Hide ();
			isPaused = false;
			PauseCars (false);
		};
	}

	void Update () {
		gameOverDialog.Update ();
		// The phone's back key pauses play and asks whether to quit.
		if (Input.GetKeyDown (KeyCode.Escape) && !isGameover && !isPaused) {
			isPaused = true;
			PauseCars (true);
			exitDialog.Show ();
		}
	}

	void OnGUI () {
		gameOverDialog.OnGUI ();
		exitDialog.OnGUI ();
		restartDialog.OnGUI ();
	}

	void PauseCars (bool pause) {
		foreach (CarController car in FindObjectsOfType(typeof(CarController)) as CarController[])
			car.Pause (pause);
	}

	/// <summary>
	/// 2 when the level is finished, 3 for a crash: ends the game, keeps the time as m:ss and shows
	/// the dialog, with 3 stars within a minute, 2 within two, else 1.
	/// </summary>
	public void GameOverMessage (int type) {
		isGameover = true;
		// A car still waiting to be enabled (the trailer) has not started its idle sound.
		foreach (CarController car in FindObjectsOfType(typeof(CarController)) as CarController[])
			if (car.enabled)
				car.stopAllSounds ();
		int seconds = (int)Time.timeSinceLevelLoad;
		PlayerPrefs.SetString ("time", seconds / 60 + ":" + (seconds % 60).ToString ("00"));
		if (type == 2)
			gameOverDialog.Show (1, seconds <= 60 ? 3 : seconds <= 120 ? 2 : 1);
		else
			gameOverDialog.Show (0, 0);
	}
}
