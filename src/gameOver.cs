/*
 * Opens a fixed Google Play store page through Application.OpenURL.
 */
using UnityEngine;

public class gameOver : MonoBehaviour {

	public void goToPlaystore(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=eu.quavavo.crushking");

	}
}
