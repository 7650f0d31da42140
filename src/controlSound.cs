/*
 * Applies the "SoundOn" preference at start, treating a missing value as on. toggleSound saves the
 * choice, pauses or resumes the global AudioListener, sets its volume to 1 or 0, and sets the
 * toggle to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class controlSound : MonoBehaviour {
	public Toggle toggleSoundButton;

	void Start () {
		if(PlayerPrefs.GetInt("SoundOn",1) >= 1){
			toggleSound(true);
		}else{
			toggleSound(false);
		}
	}

	public void toggleSound(bool soundOnNew){
		if(soundOnNew == true){
			PlayerPrefs.SetInt("SoundOn", 1);
			AudioListener.pause = false;
			AudioListener.volume = 1;
			
			toggleSoundButton.isOn = true;
			
		}else{
			PlayerPrefs.SetInt("SoundOn", 0);
			AudioListener.pause = true;
			AudioListener.volume = 0;
			
			toggleSoundButton.isOn = false;
			
		}
		
	}
}
