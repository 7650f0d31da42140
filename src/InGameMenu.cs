/*
 * Pauses and resumes play through an in-game menu canvas. Start finds the gameMaster and
 * MultiplayerSystem objects by tag and caches them, and hides the restart button in multiplayer.
 * showInGameMenu freezes time, shows the canvas and banner, and disables the normal menu button.
 * hideInGameMenu undoes each of those steps. restartLevel and exitLevel also destroy the banner
 * before loading scene 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class InGameMenu : MonoBehaviour
{
    public Text inGameMenuText;
    public Canvas inGameMenuCanvas;
    TimeSpan t;
    private gameMaster gameMasterReferenz;
    public Button NormalGUIMenuButton;
    private bool multiplayer;
    public Button restartButton;
    private MultiplayerSystem MPSystem;
    void Start()
    {        
        GameObject gameMaster = GameObject.FindWithTag("gameMaster");
        if (gameMaster != null)
        {
            gameMasterReferenz = gameMaster.GetComponent<gameMaster>();
        }

        GameObject MultiplayerS = GameObject.FindWithTag("MultiplayerSystem");
        if (MultiplayerS != null)
        {
            MPSystem = MultiplayerS.GetComponent<MultiplayerSystem>();
            multiplayer = MPSystem.Multiplayer;
        }
        // multiplayer stays false when no object is tagged MultiplayerSystem.
        if (multiplayer)
        {
            restartButton.gameObject.SetActive(false);
        }
    }
    public void showInGameMenu() {
        loadCounterTime();
        // Setting timeScale to 0 stops time-scaled updates until hideInGameMenu sets it back to 1.
        Time.timeScale = 0;
        inGameMenuCanvas.enabled = true;
        gameMasterReferenz.bannerView.Show();
        NormalGUIMenuButton.image.enabled = false;
        NormalGUIMenuButton.enabled = false;
    }
    public void hideInGameMenu()
    {
        gameMasterReferenz.bannerView.Hide();
        inGameMenuCanvas.enabled = false;
        Time.timeScale = 1;
        NormalGUIMenuButton.image.enabled = true;
        NormalGUIMenuButton.enabled = true;
        
    }
    public void loadCounterTime() {
        print("test");
        // The key joins "timeForLevel" with the stored level, which defaults to 1. For example,
        // 125 seconds shows "02:05". Hours are not shown, so 3700 seconds shows "01:40".
        int seconds = PlayerPrefs.GetInt("timeForLevel" + PlayerPrefs.GetInt("level",1),0);
        t = TimeSpan.FromSeconds(seconds);
        inGameMenuText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }
    public void restartLevel()
    {
        hideInGameMenu();
        gameMasterReferenz.bannerView.Hide();
        gameMasterReferenz.bannerView.Destroy();
        Application.LoadLevel(1);
    }
    public void playLevel() {
        if (multiplayer)
        {
            // The match counts as still in play only when it is stored as "1" under "playingMatch"
            // plus its id. Otherwise the player leaves the level.
            if (PlayerPrefs.GetString("playingMatch" + MPSystem.myMatch.MatchId, "0") == "1")
            {
                hideInGameMenu();
            }
            else {
                exitLevel();
            }
        }
        else
        {
            hideInGameMenu();
        }

        
    }
    public void exitLevel()
    {
        hideInGameMenu();
        gameMasterReferenz.bannerView.Hide();
        gameMasterReferenz.bannerView.Destroy();
        Application.LoadLevel(0);
        
    }
}
