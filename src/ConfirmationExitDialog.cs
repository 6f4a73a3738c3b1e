/*
 * Draws a centered exit-confirmation panel with yes and no image buttons through immediate-mode
 * GUI and reports presses through two events. The constructor loads the panel texture and both
 * skins from Resources and fixes the panel rectangle once, reading the screen size only then. Show
 * and Hide just flip isShown; the owner must call OnGUI on every GUI pass, and nothing is drawn or
 * clickable while isShown is false.
 */
using UnityEngine;

public class ConfirmationExitDialog
{
	private GUISkin button_yes;
	private GUISkin button_no;
	private Texture2D dialog;
	public bool isShown;
	private Rect rect;
	public ConfirmationExitDialog()
	{
		dialog = (Texture2D)Resources.Load("Dialogs/Dialog_Exit", typeof(Texture2D));
		button_yes = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Yes", typeof(GUISkin));
		button_no = (GUISkin)Resources.Load("GUISkins/Game Play/Button_No", typeof(GUISkin));
		// Centers a box of getX(width) by getY(height) by subtracting half of each from the screen
		// midpoint.
		this.rect = new Rect(Screen.width / 2 - Utils.getX(dialog.width) / 2f, Screen.height / 2 - Utils.getY(dialog.height) / 2f, Utils.getX(dialog.width), Utils.getY(dialog.height));
	}
	public event ConfirmationExitDialog.OnClickEvent Exit_Button_Yes_OnClick;
	public event ConfirmationExitDialog.OnClickEvent Exit_Button_No_OnClick;
	public void Show()
	{
		this.isShown = true;
	}
	public void Hide()
	{
		this.isShown = false;
	}
	public void OnGUI()
	{
		GUI.depth = 1;
		if (this.isShown)
		{
			GUI.DrawTexture(this.rect, dialog);
			GUI.skin = this.button_yes;
			if (GUI.Button(new Rect(Utils.getX(240f), Utils.getY(270f), Utils.getX(this.button_yes.button.active.background.width), Utils.getY(this.button_yes.button.active.background.height)), string.Empty))
			{
				this.Exit_Button_Yes_OnClick();
			}
			GUI.skin = this.button_no;
			// The no button takes its size from the yes skin's background, so both buttons share
			// one size.
			if (GUI.Button(new Rect(Utils.getX(430f), Utils.getY(270f), Utils.getX(this.button_yes.button.active.background.width), Utils.getY(this.button_yes.button.active.background.height)), string.Empty))
			{
				this.Exit_Button_No_OnClick();
			}
			
			
		}
		
	}
	public delegate void OnClickEvent();
}
