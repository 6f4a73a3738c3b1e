/*
 * Shows the end-of-level panel for one of three outcomes and, when no crash is reported, reveals
 * up to three stars one at a time. Show picks the panel texture and star images from the outcome
 * code and resets the reveal. Update, which the owner must call each frame, advances the reveal
 * every half second and raises Audio_Star for each earned star. OnGUI draws the panel, revealed
 * stars, level number, saved cash, coins and time labels, and the menu, next, restart and
 * leaderboard buttons, raising the matching event on a press. Show must run before Update and
 * OnGUI so the star array is filled.
 */
using System;
using UnityEngine;

public class GameOverDialog
{
	private GUISkin button_restart;
	private GUISkin button_mainmenu;
	private GUISkin button_next;
	private Texture2D dialog;
	private Texture2D caption;
	private Texture2D[] stars;
	private Texture2D star;
	public bool isShown;
	/// <summary>
	/// True for outcome codes 0 and 2; it hides the stars, level label and next button and moves
	/// restart to the right.
	/// </summary>
	private bool isGameOverWithCrash;
	private Rect rect;
	private Texture2D animation;
	/// <summary>
	/// Time.time of the last star reveal; Update waits 0.5 s from it.
	/// </summary>
	private float starTimer;
	/// <summary>
	/// Index of the highest star drawn; -1 means none, and Update stops raising it at 2.
	/// </summary>
	private float starsCounter;
	private float starGained;
	/// <summary>
	/// Counts reveals so far; Audio_Star fires only while it is below starGained.
	/// </summary>
	private float starGainedCounter;
	private int crash;
	private GUISkin Button_Restart_onpause;
	private GUISkin leaderBoard;
	/// <summary>
	/// Set by outcome 1; selects the on-pause restart skin and its position in OnGUI.
	/// </summary>
	private bool isComplete=false;
	public event GameOverDialog.OnClickEvent Button_Restart_OnClick;
	public event GameOverDialog.OnClickEvent Button_MainMenu_OnClick;
	public event GameOverDialog.OnClickEvent Button_Next_OnClick;
	public event GameOverDialog.OnClickEvent Audio_Star;
	public event Action Leader_board;
	public event GameOverDialog.OnClickEvent submit_score;
	public GameOverDialog()
	{
		this.dialog = (Texture2D)Resources.Load("Game Over/gameover dialog", typeof(Texture2D));
		this.star = (Texture2D)Resources.Load("Game Over/texture_star2", typeof(Texture2D));
		this.button_restart = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Restart", typeof(GUISkin));
		this.button_mainmenu = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Menu", typeof(GUISkin));
		this.button_next = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Next", typeof(GUISkin));
		this.leaderBoard = (GUISkin)Resources.Load("GUISkins/Game Play/LeaderBoard",typeof(GUISkin));
		this.Button_Restart_onpause = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Restart_onpause", typeof(GUISkin));
		// Centers the panel, then lifts it 20 px and makes it 50 px taller than the scaled
		// texture.
		this.rect = new Rect(Screen.width / 2 - Utils.getX(this.dialog.width) / 2f, Screen.height / 2 - Utils.getY(this.dialog.height) / 2f - 20f, Utils.getX(this.dialog.width), Utils.getY(this.dialog.height) + 50f);
		this.button_next.label.fontSize = (int)Utils.getX(38f);
		this.stars = new Texture2D[3];
	}
	public void Show(int crash, int stars)
	{
		this.isShown = true;
		if (crash == 0 || crash == 2)
		{
			this.isGameOverWithCrash = true;
		}
		else
		{
			this.isGameOverWithCrash = false;
		}
		this.starGained = stars;
		this.starGainedCounter = 0f;
		// Outcome 0 loads the game-over panel, 1 the completion panel, 2 the time-up panel; any
		// other code keeps the previous texture and counts as no crash.
		if (crash == 0)
		{
			this.dialog = (Texture2D)Resources.Load("Game Over/gameover dialog", typeof(Texture2D));
		}
		else
		{
			if (crash == 1)
			{
				this.dialog = (Texture2D)Resources.Load("Game Over/gamecomplete dialog", typeof(Texture2D));
				
				this.isComplete = true;	
			}
			else
			{
				if (crash == 2)
				{
					this.dialog = (Texture2D)Resources.Load("Game Over/timeup dialog", typeof(Texture2D));
				}
			}
		}
		this.starTimer = Time.time;
		// Starts below zero so no star is drawn until the first Update tick.
		this.starsCounter = -1f;
		this.ShowStars(stars);
	}
	public void Hide()
	{
		this.isShown = false;
	}
	/// <summary>
	/// The first st slots get texture_star1 and the rest texture_star2, so st = 2 gives star1,
	/// star1, star2.
	/// </summary>
	private void ShowStars(int st)
	{
		int i = 0;
		while (i < st)
		{
			this.stars[i] = (Texture2D)Resources.Load("Game Over/texture_star1", typeof(Texture2D));
			i++;
		}
		while (i < 3)
		{
			this.stars[i] = (Texture2D)Resources.Load("Game Over/texture_star2", typeof(Texture2D));
			i++;
		}
	}
	/// <summary>
	/// With stars = 2, ticks at 0.5, 1.0 and 1.5 s move starsCounter to 0, 1, 2 and
	/// starGainedCounter to 1, 2, 3; Audio_Star fires on the first two ticks only, then the reveal
	/// stops.
	/// </summary>
	public void Update()
	{
		if (!this.isGameOverWithCrash && Time.time - this.starTimer >= 0.5f && this.starsCounter < 2f)
		{
			this.starTimer = Time.time;
			this.starsCounter += 1f;
			if (this.starGainedCounter < this.starGained)
			{
				this.Audio_Star();
			}
			this.starGainedCounter += 1f;
		}
	}
	public void OnGUI()
	{
		if (this.isShown)
		{
			GUI.DrawTexture(this.rect, this.dialog);
			float x = Utils.getX(300f);
			if (!this.isGameOverWithCrash)
			{
				// Each drawn star shifts x right by getX(70), so stars sit side by side from
				// getX(300).
				for (int j = 0; j < 3; j++)
				{
					if (j <= this.starsCounter)
					{
						GUI.DrawTexture(new Rect(x, this.rect.y + Utils.getY(60f), Utils.getX(this.stars[j].width), Utils.getY(this.stars[j].height)), this.stars[j]);
						x += Utils.getX(70f);
					}
				}
				GUI.skin = this.button_next;
				this.button_next.label.fontSize = (int)Utils.getX(27f);
				// Shows the loaded level index minus 3 as the level number.
				GUI.Label(new Rect(Utils.getX(320f), this.rect.y + Utils.getY(35f), Utils.getX(50f), Utils.getY(197f)), Application.loadedLevel - 3 + string.Empty);
			}
			GUI.skin = this.button_mainmenu;
			if (GUI.Button(new Rect(Utils.getX(197f), Utils.getY(320f), Utils.getX(this.button_mainmenu.button.active.background.width), Utils.getY(this.button_mainmenu.button.active.background.height)), string.Empty))
			{
				this.Button_MainMenu_OnClick();
			}
			float restartX;
			if (this.isGameOverWithCrash)
			{
				restartX = Utils.getX(490f);
			}
			else
			{
				restartX = Utils.getX(335f);
				// From level index 23 up no next button is drawn and restart moves right into its
				// place.
				if (Application.loadedLevel < 23)
				{
					GUI.skin = this.button_next;
					if (GUI.Button(new Rect(Utils.getX(472f), Utils.getY(320f), Utils.getX(this.button_next.button.active.background.width), Utils.getY(this.button_next.button.active.background.height)), string.Empty))
					{
						this.Button_Next_OnClick();
					}
				}
				else
				{
					restartX = Utils.getX(485f);
				}
			}
			if(this.isComplete){
				GUI.skin = this.Button_Restart_onpause;
				if (GUI.Button(new Rect(restartX + Utils.getX(-0.1f), Utils.getY(320f), Utils.getX(this.Button_Restart_onpause.button.active.background.width), Utils.getY(this.Button_Restart_onpause.button.active.background.height)), string.Empty))
				{
					this.Button_Restart_OnClick();
				}
			}
			if(!this.isComplete){
				GUI.skin = this.button_restart;
			
				if (GUI.Button(new Rect(restartX - Utils.getX(17f), Utils.getY(320f), Utils.getX(this.button_restart.button.active.background.width), Utils.getY(this.button_restart.button.active.background.height)), string.Empty))
				{
					this.Button_Restart_OnClick();
				}
			}
			
			// The labels below use the current GUI.skin, which is the restart skin chosen above;
			// this size applies only when that is button_restart.
			this.button_restart.label.fontSize=(int)Utils.getY(25);
			// Cash and coins come from PlayerPrefs keys built from the level index minus 4; a
			// missing key shows 0.
			GUI.Label(new Rect(Utils.getX(300), Utils.getY(190), Utils.getX(200), Utils.getY(100)), PlayerPrefs.GetInt("cash_level" + (Application.loadedLevel - 4)) + string.Empty);
			GUI.Label(new Rect(Utils.getX(380), Utils.getY(240), Utils.getY(200), Utils.getY(100)), PlayerPrefs.GetInt("coins_level" + (Application.loadedLevel - 4)) + string.Empty);
			GUI.Label(new Rect(Utils.getX(420), Utils.getY(190), Utils.getX(200), Utils.getY(100)), ""+PlayerPrefs.GetString("time"));
			GUI.skin = this.leaderBoard;
			// for leader board
			if (GUI.Button(new Rect(Utils.getX(330),Utils.getY(240),Utils.getX(this.leaderBoard.button.active.background.width),Utils.getY(this.leaderBoard.button.active.background.height)), string.Empty))
			{
				this.Leader_board();
			}
		}
	}
	public delegate void OnClickEvent();
}
