/*
 * Drives a paged level-select screen: it reads the highest unlocked level, the level count and
 * each level's stored best time from PlayerPrefs, then fills sixteen buttons per page with the
 * level number, the time as mm:ss and a five-star rating. Start opens the page holding the highest
 * unlocked level, and setPage and the back and forward buttons rebuild the same four button groups
 * for another page. Clicking a level stores its number and loads scene 1. The leaderboard button
 * reports the sum of all stored times unless leaderBoardSaved is already set, then opens the
 * Google Play Games leaderboard UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class levelAuswahl : MonoBehaviour
{
	private const string LeaderboardTime = "LEADERBOARD_ID_PLACEHOLDER";

	public int maxLevel = 1; // maximale Zahl der Levels
	/// <summary>
	/// Levels above this number are shown but not clickable; it also picks the starting page.
	/// </summary>
	private int reachedLevel = 1; // Zahl gelöster Levels (Max. Playbeares)

	public bool leaderBoardSaved;

	public Color starOff; // nicht erreichter Star
	public Color starOn; // erreichter Star

	public Button[] button; // Alle Buttons
	public Button buttonLeader; // Leaderboard Button
	public Button buttonBack;
	public Button buttonFor;
	public Text[] buttonText; // Die Punkt-Texte
	public Text[] buttonLevel; // Die Levelnummern

	public Image[] stars; // Die Sternchen

	/// <summary>
	/// Zero-based; page p shows levels 16p+1 to 16p+16.
	/// </summary>
	public int page; // aktuell angezeigte Seite

	public Canvas loadingCanvas; // Canvas, auf das beim Ladevorgang umgeschaltet wird

	/// <summary>
	/// Scratch value, only used while filling one button's time text.
	/// </summary>
	private TimeSpan t;

    private MultiplayerSystem myMultiplayer;

	void Start (){

        GameObject myGameObject = GameObject.FindWithTag("MultiplayerSystem");
        if (myGameObject != null && myGameObject.GetComponent<MultiplayerSystem>())
        {
            myMultiplayer = myGameObject.GetComponent<MultiplayerSystem>();
        }

        // Only done when an object tagged MultiplayerSystem carrying that component exists.
        if (myMultiplayer != null) myMultiplayer.resetMultiplayer("Multiplayer loaded");

		loadingCanvas.GetComponent <Canvas>().enabled=true; 

		reachedLevel = PlayerPrefs.GetInt("reachedLevel",1); // Levelzahl, die maximal erspielt wurde
		maxLevel = PlayerPrefs.GetInt("maxLevel",170);


		// Example: reachedLevel 20 gives (19)/16 = 1, so levels 17 to 32 are shown first.
		page = (reachedLevel -1)/16;

		createButtons();
		createButtonsBack();
		createButtonsFor();
		createButtonsLeader();

		PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(success => {
            });
        }

		loadingCanvas.GetComponent <Canvas>().enabled=false; 
		
	}
	
	void Update (){
		// Escape first closes an open multiplayer menu; only when none is open does it quit.
		if (Input.GetKeyDown (KeyCode.Escape)){
            if (myMultiplayer != null && myMultiplayer.MultiplayerMenu.gameObject.activeSelf)
            {
                myMultiplayer.MultiplayerMenu.gameObject.SetActive(false);
            }else
            {
                quitGame();
            }
		}
	}

	public void quitGame(){
		loadingCanvas.GetComponent <Canvas>().enabled=true; 
		Application.Quit();
	}

	public void setPage(int newPage){
		loadingCanvas.GetComponent <Canvas>().enabled=true;
		page=newPage;
		createButtons();
		createButtonsBack();
		createButtonsFor();
		createButtonsLeader();
        loadingCanvas.GetComponent<Canvas>().enabled = false; 
	}

	
	public void createButtons(){


		// Sixteen slots per page, so button, buttonText and buttonLevel need at least 16 entries
		// and stars at least 80, five per slot.
		for (int i=0;i<=15;i++){
			button[i].GetComponent<Transform>().gameObject.SetActive(true);
			button[i].interactable=true;
			
			// Example: slot i = 3 on page 2 is level 4 + 32 = 36.
			int level =  i+1 + 16*page;
			
			if(level > 0 && level <= maxLevel){
				
				// 1200 seconds is the default for a level with no stored time and displays as
				// 20:00.
				int time =PlayerPrefs.GetInt("timeForLevel"+level,1200);
				t = TimeSpan.FromSeconds(time);
				
				buttonLevel[i].text="" + level;
				buttonText[i].text=string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
				
				// The captured local copy of level gives each button its own level number; the
				// listener of an earlier page visit is removed first.
				button[i].onClick.RemoveAllListeners();
				button[i].onClick.AddListener (() => {startLevel(level);});
				
				// Lower times earn more stars: 50 s gives five, 150 s gives three, 300 s gives
				// one.
				if (time <= 60) {
					stars [0 + i * 5].color = starOn;
					stars [1 + i * 5].color = starOn;
					stars [2 + i * 5].color = starOn;
					stars [3 + i * 5].color = starOn;
					stars [4 + i * 5].color = starOn;
				
				}else if( time <= 120) {
					stars [0 + i * 5].color = starOn;
					stars [1 + i * 5].color = starOn;
					stars [2 + i * 5].color = starOn;
					stars [3 + i * 5].color = starOn;
					stars [4 + i * 5].color = starOff;

				} else if (time <= 180) {
					stars [0 + i * 5].color = starOn;
					stars [1 + i * 5].color = starOn;
					stars [2 + i * 5].color = starOn;
					stars [3 + i * 5].color = starOff;
					stars [4 + i * 5].color = starOff;
				} else if (time <= 240) {
					stars [0 + i * 5].color = starOn;
					stars [1 + i * 5].color = starOn;
					stars [2 + i * 5].color = starOff;
					stars [3 + i * 5].color = starOff;
					stars [4 + i * 5].color = starOff;
				} else {
					stars [0 + i * 5].color = starOn;
					stars [1 + i * 5].color = starOff;
					stars [2 + i * 5].color = starOff;
					stars [3 + i * 5].color = starOff;
					stars [4 + i * 5].color = starOff;
				}

				// Overrides the single star of the last branch, so a level still at the default
				// time shows none.
				if (time == 1200) {
					stars [0 + i * 5].color = starOff;
					stars [1 + i * 5].color = starOff;
					stars [2 + i * 5].color = starOff;
					stars [3 + i * 5].color = starOff;
					stars [4 + i * 5].color = starOff;
				}

				// Levels beyond the highest reached one stay visible but cannot be started.
				if (level > reachedLevel){button[i].interactable=false;}
				
			}else{
				// Example: with 170 levels, page 10 shows levels 161 to 170 in slots 0 to 9 and
				// hides slots 10 to 15.
				button[i].GetComponent<Transform>().gameObject.SetActive(false);
			}
		}
	
	
	}
	
	public void createButtonsBack(){

		buttonBack.GetComponent<Transform>().gameObject.SetActive(true);
		if(page > 0){
			buttonBack.onClick.RemoveAllListeners();
			// The lambda reads the page field at click time, so it steps back from whatever page
			// is current then.
			buttonBack.onClick.AddListener (() => {setPage(page-1);});
		}else{
			buttonBack.GetComponent<Transform>().gameObject.SetActive(false);
		}
		
	}
	
	public void createButtonsFor(){

		buttonFor.GetComponent<Transform>().gameObject.SetActive(true);
		
		// Example: page 1 ends at 32, below 170, so forward stays; page 10 ends at 176 and hides
		// it.
		int lastLevelOnPage = 16 + 16*page;
		if (lastLevelOnPage < maxLevel){
			buttonFor.onClick.RemoveAllListeners();
			buttonFor.onClick.AddListener (() => {setPage(page+1);});
		}else{
			buttonFor.GetComponent<Transform>().gameObject.SetActive(false);
		}
	}

	public void createButtonsLeader(){
		buttonLeader.GetComponent<Transform>().gameObject.SetActive(true);
		buttonLeader.onClick.RemoveAllListeners();

		buttonLeader.onClick.AddListener (() => { showLeaderBoard();});
	}

    public void showLeaderBoard()
    {
		if (!Social.localUser.authenticated){
			Social.localUser.Authenticate(success => {});
		}

		saveLeaderAllgemein ();

        // The UI opens only if the user is authenticated at the moment this line runs.
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardTime);
        }



    }


	public void saveLeaderAllgemein(){
		
		// The flag is set at the end whether or not a score was reported, so later calls in this
		// instance skip the report.
		if (!leaderBoardSaved)
			if(Social.localUser.authenticated) {
			long allgemeinesTimeForLevel = 0;
			int allgemeinesTimeForLevelInt = 0;
			
			// Every level without a stored time adds 1200 seconds to the sum.
			for (int i=1;i <= PlayerPrefs.GetInt("maxLevel",220) ;i++){
				int actualTime = PlayerPrefs.GetInt("timeForLevel"+i,1200);
				allgemeinesTimeForLevelInt += actualTime;
			}
			
			// Seconds become milliseconds: 170 untouched levels sum to 204000 s, reported as
			// 204000000.
			allgemeinesTimeForLevel = allgemeinesTimeForLevelInt * 1000;
			
			Social.ReportScore(allgemeinesTimeForLevel,LeaderboardTime,success => {});
			
		}
		leaderBoardSaved = true;
	}

	public void startLevel(int levelID){
		loadingCanvas.GetComponent <Canvas>().enabled=true; 
		// Stores the chosen level under the key "level" before loading scene index 1.
		PlayerPrefs.SetInt ("level", levelID);
		Application.LoadLevel (1);
	}

    public void createLeaderbordCalculation()
    {
        
    }


}
