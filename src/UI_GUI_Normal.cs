using UnityEngine;

/// <summary>
/// The level's normal screen. Counts the level's seconds while timerCounting is set.
/// </summary>
public class UI_GUI_Normal : MonoBehaviour {
	public bool timerCounting = true;
	private float countTime = 0;

	void Update () {
		if(timerCounting){
			countTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Stores the counted whole seconds as the level's best time when they beat the stored one; no
	/// stored time counts as 1200, as on the level selection.
	/// </summary>
	public void saveCountTime(){
		int level = PlayerPrefs.GetInt("level", 1);
		int seconds = (int)countTime;
		if(seconds < PlayerPrefs.GetInt("timeForLevel" + level, 1200)){
			PlayerPrefs.SetInt("timeForLevel" + level, seconds);
		}
	}
}
