using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Holds whether a match is played, the match and the multiplayer menu with its five buttons.
/// </summary>
public class MultiplayerSystem : MonoBehaviour {
	public bool Multiplayer = false;
	public Canvas MultiplayerMenu;
	public Button[] menuButtons;
	public TurnBasedMatch myMatch;

	/// <summary>
	/// Shows each of the five menu buttons by its flag.
	/// </summary>
	public void loadMultiplayerMenuButtons(bool button0, bool button1, bool button2, bool button3, bool button4){
		menuButtons[0].gameObject.SetActive(button0);
		menuButtons[1].gameObject.SetActive(button1);
		menuButtons[2].gameObject.SetActive(button2);
		menuButtons[3].gameObject.SetActive(button3);
		menuButtons[4].gameObject.SetActive(button4);
	}

	/// <summary>
	/// Leaves any match and closes the multiplayer menu.
	/// </summary>
	public void resetMultiplayer(string message){
		Multiplayer = false;
		myMatch = null;
		MultiplayerMenu.gameObject.SetActive(false);
		print(message);
	}
}
