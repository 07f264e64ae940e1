/*
 * Opens a debug console box when the backquote key is pressed and echoes each line entered with
 * Return into the box text. "exit"/"Exit" or Escape closes it, and "help"/"Help" appends a hint.
 * All state is static, so the log persists and is shared by every instance.
 */
using UnityEngine;

public class GUIOverlay : MonoBehaviour
{
	private static bool isToggled = false;
	private static string textFieldString = string.Empty;
	private static string boxString = "Calamity Debug Log - Press ESC to Close";

	void Start ()
		{
				
		}

	void Update ()
		{
		
				if (Input.GetKeyDown (KeyCode.BackQuote))
						isToggled = true;
		}

	void OnGUI ()
		{
				if (isToggled) {
						GUI.Box (new Rect (10, 10, Screen.width / 2, Screen.height / 3), boxString);
						GUI.SetNextControlName ("TextFieldString");
						textFieldString = GUI.TextField (new Rect (20, Screen.height / 3 - 20, Screen.width / 2 - 20, 20), textFieldString);
						GUI.FocusControl ("TextFieldString");
						// The key press that opens the console can also land in the newly focused
						// field, so a lone backquote is cleared.
						if (textFieldString == "`")
								textFieldString = string.Empty;
						if (Event.current.keyCode == KeyCode.Return) {
								if (textFieldString != string.Empty)
										boxString += "\n>>" + textFieldString;
								if (textFieldString == "Exit" || textFieldString == "exit") {
										GUI.FocusControl (string.Empty);
										GUI.UnfocusWindow ();
										isToggled = false;		
								} else if (textFieldString == "Help" || textFieldString == "help") {
										boxString += "\nPress Alt + F4 to show the instructions menu!";
								}
								// The field is emptied after every Return, commands included.
								textFieldString = string.Empty;
						}
		
						if (Event.current.keyCode == KeyCode.Escape) {
								GUI.FocusControl (string.Empty);
								GUI.UnfocusWindow ();
								isToggled = false;
						}
				}
		}
}
