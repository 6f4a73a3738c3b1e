/*
 * Draws a centered restart-confirmation panel with yes and no image buttons and raises
 * Restart_Button_Yes_OnClick or Restart_Button_No_OnClick when one is pressed. Resources and the
 * panel rectangle are loaded and fixed in the constructor, so a later screen-size change does not
 * move the panel. Show and Hide only toggle isShown, and the owner must call OnGUI every GUI pass
 * for the panel to appear and respond; the layout matches the exit dialog except for the yes
 * button's x.
 */
using UnityEngine;
public class ConfirmationRestartDialog
{
	private GUISkin button_yes;
	private GUISkin button_no;
	private Texture2D dialog;
	public bool isShown;
	private Rect rect;
	public ConfirmationRestartDialog()
	{
		dialog = (Texture2D)Resources.Load("Dialogs/Dialog_Restart", typeof(Texture2D));
		this.button_yes = (GUISkin)Resources.Load("GUISkins/Game Play/Button_Yes", typeof(GUISkin));
		this.button_no = (GUISkin)Resources.Load("GUISkins/Game Play/Button_No", typeof(GUISkin));
		// Half the scaled width and height are subtracted from the screen center so the panel sits
		// in the middle.
		this.rect = new Rect(Screen.width / 2 - Utils.getX(dialog.width) / 2f, Screen.height / 2 - Utils.getY(dialog.height) / 2f, Utils.getX(dialog.width), Utils.getY(dialog.height));
	}
	public event ConfirmationRestartDialog.OnClickEvent Restart_Button_Yes_OnClick;
	public event ConfirmationRestartDialog.OnClickEvent Restart_Button_No_OnClick;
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
			if (GUI.Button(new Rect(Utils.getX(245f), Utils.getY(270f), Utils.getX(this.button_yes.button.active.background.width), Utils.getY(this.button_yes.button.active.background.height)), string.Empty))
			{
				this.Restart_Button_Yes_OnClick();
			}
			GUI.skin = this.button_no;
			// Sized from button_yes, not button_no, so both buttons come out the same size.
			if (GUI.Button(new Rect(Utils.getX(430f), Utils.getY(270f), Utils.getX(this.button_yes.button.active.background.width), Utils.getY(this.button_yes.button.active.background.height)), string.Empty))
			{
				this.Restart_Button_No_OnClick();
			}
		}
	}
	public delegate void OnClickEvent();
}
