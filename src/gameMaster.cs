/*
 * Runs one level: Start reads the level data from the levelGenerator component, adds the glass,
 * starts one spawner coroutine per piece type plus one for add-ons, and shows the banner ad for
 * ten seconds. Important pieces register in kugelListe and record which same-tag pieces touch
 * them. Each frame Update counts the registered pieces, and when any reports a contact change it
 * makes all of them clear their contact lists. Once every spawner has ended and no registered
 * piece is left, winGame stops the timer, saves progress, blows up the remaining tagged pieces,
 * shows the banner and an end canvas, and reports a leaderboard total. Escape opens or closes the
 * in-game menu, or first closes an open multiplayer menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GooglePlayGames;
using GoogleMobileAds.Api;

public class gameMaster : MonoBehaviour {
	public int level = 1;
	public Vector2 gravityNow;

	//AD
	public bool startWerbung = true;

	public Image flashImage;

	//Addon vars
	public GameObject[] kugelAddonAuswahl;
	public int kugelAddonAnzahl;

	//Google Play
	public bool leaderBoardSaved = false;

	//System vars
	public Canvas winTheLevelCanvas;
	public Canvas normalGUICanvas;
	public Canvas gameOverCanvas;
	public Canvas inGameMenuCanvas;
	public bool showBanner = false;
	public bool winGameStarted = false;
	public BannerView bannerView;
	public AudioClip cheering;
	public AudioClip shoot;
	public AudioClip changeGravitySound;

	/// <summary>
	/// Where the next target-display copy goes; createKugel moves it 2.4 to the right for each
	/// copy, then 2.8 down after each row with x reset to -26.
	/// </summary>
	public Vector3 guiPosition;
	public Quaternion guiRotation;

	public Vector3 kugelPosition;
	public Quaternion kugelRotation;
	public bool cheeringPlayed = false;

	public bool movingGlas = false;

	/// <summary>
	/// Group size that triggers removal: a kugel removes its contacts when it counts exactly this
	/// many. It is also the number of display copies per important type, and half the length of
	/// each contact list.
	/// </summary>
	public int kugelZielAnzahl;
	public GameObject[] kugelAuswahl;
	/// <summary>
	/// Important pieces indexed by id; Start sizes it to 100, and kugel fills slots from index 1.
	/// Slot 0 stays empty, so an id of 0 in a contact list marks a free entry. A piece that finds
	/// no free slot keeps id 0.
	/// </summary>
	public kugel[] kugelListe;
	public bool[] kugelIstWichtig;
	public int[] kugelAnzahl;

	public Button NormalGuiMenuButton;

	public int objektAnzahl = 0;
	public bool etwasIstAnders = false;

	public int wichtigeObjekte;

	public bool win = false;
	public bool initialisiert = false;
	// createKugel coroutines still spawning; initialisiert is set when the last one ends.
	private int laufendeKugelSpawner = 0;
	public GameObject explosion;
	public bool showCanvas = false;

	//Multiplayer Stuff
	public bool multiplayer = false;
	public MultiplayerSystem myMultiplayer;

	//Start IM SPIEL
	void Start () {
		inGameMenuCanvas.enabled = false;
		gravityNow = new Vector2(0,-9.81f);

		//intiBanner
		this.bannerView = new BannerView("AD_UNIT_ID_PLACEHOLDER", AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		this.bannerView.LoadAd(request);
		// Hidden straight after loading; showWerbung and winGame show it when they need it.
		this.bannerView.Hide();
		showBanner = false;

		//Initialize SYSTEM
		guiPosition = new Vector3(-26f, 13f, 0f);
		guiRotation = new Quaternion(0, 0, 0, 0);
		kugelPosition = new Vector3(0f, 0f, 0f);
		kugelRotation = new Quaternion(0, 0, 0, 0);

		//Add glas
		Instantiate(GetComponent<levelGenerator>().glasImSpiel);

		//Level kugeln wählen
		kugelAuswahl = GetComponent<levelGenerator>().kugelnImSpiel;
		kugelIstWichtig = GetComponent<levelGenerator>().kugelIstWichtig;
		kugelAnzahl = GetComponent<levelGenerator>().kugelAnzahl;
		kugelZielAnzahl = GetComponent<levelGenerator>().kugelZielAnzahl;


		//Initialize kugelListe
		kugelListe = new kugel[100];


		//Add kugeln
		for (int iAddKugeln = 0; iAddKugeln < kugelAuswahl.Length ;iAddKugeln++){
			// The spawners run in parallel; initialisiert turns true only when the last of them
			// ends.
			StartCoroutine(createKugel(iAddKugeln,kugelAnzahl[iAddKugeln],true));
		}

		//Add kugel addon
		StartCoroutine(createKugelAddon());

		//Werbung
		StartCoroutine(showWerbung(10));

		//Multiplayer Setzen
		GameObject myMultiplayerSystem = GameObject.FindWithTag("MultiplayerSystem");
		// With no MultiplayerSystem object, myMultiplayer stays null and multiplayer stays false,
		// so Update never touches it.
		if(myMultiplayerSystem != null){
			myMultiplayer = myMultiplayerSystem.GetComponent<MultiplayerSystem>();
			multiplayer = myMultiplayer.Multiplayer;
			
			if(multiplayer){
				//-------- Starte Menübuttons ------
				myMultiplayer.loadMultiplayerMenuButtons(false,false,false,false,true);
			}else{
				//-------- Starte Menübuttons ------
				myMultiplayer.loadMultiplayerMenuButtons(false,false,false,false,false);
			}
		}
	}
	
	void Update () {
		
		// After a win the menu cannot be opened, so Escape can then only hide it.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(multiplayer){
				if(myMultiplayer.MultiplayerMenu.gameObject.activeSelf){
					myMultiplayer.MultiplayerMenu.gameObject.SetActive(false);
				}else{
					if(!inGameMenuCanvas.enabled && !win){
						inGameMenuCanvas.GetComponent<InGameMenu>().showInGameMenu();
					}else{
						inGameMenuCanvas.GetComponent<InGameMenu>().hideInGameMenu();
					}
				}
			}else{
				if(!inGameMenuCanvas.enabled && !win){
					inGameMenuCanvas.GetComponent<InGameMenu>().showInGameMenu();
				}else{
					inGameMenuCanvas.GetComponent<InGameMenu>().hideInGameMenu();
				}
			}
		}

		if(!movingGlas){
			wichtigeObjekte = 0;
			for(int i = 0; i < kugelListe.Length;i++){
				if(kugelListe[i] != null){
					wichtigeObjekte += 1;
					if(kugelListe[i].etwasIstAnders){
						etwasIstAnders = true;
					}
				}
			}
			// A change is a same-tag contact that began or ended, or a removal by entferneObjekte.
			// All contact lists are wiped so they are rebuilt from current contacts.
			if(etwasIstAnders){
				for(int j = 0; j < kugelListe.Length;j++){
					if(kugelListe[j] != null){
						kugelListe[j].cleanObjektKollision();
					}
				}
			}
			etwasIstAnders = false;
			// initialisiert stops a win from firing before the spawners have placed any important
			// piece; a level with none wins as soon as spawning ends.
			if(wichtigeObjekte == 0 && initialisiert){
				win = true;
				NormalGuiMenuButton.image.enabled = false;
				NormalGuiMenuButton.enabled = false;
				// This restarts every frame while win holds; the winGameStarted flag makes only
				// the first run do anything.
				StartCoroutine(winGame());
			}
		}
	}

	/// <summary>
	/// Waits 6/count seconds before each piece, so with count 3 a piece appears every 2 s. With
	/// count 0 the loop never runs. Important types shown in the GUI first get a row of
	/// kugelZielAnzahl stripped display copies.
	/// </summary>
	public IEnumerator createKugel(int id,int count, bool guiAnzeige){
		//Wenn wichtig GUI erstellen
		initialisiert = false;
		laufendeKugelSpawner += 1;
			if(kugelIstWichtig[id] && guiAnzeige){
				for(int j = 0; j < kugelZielAnzahl;j++){
					initialisiert = false;
					GameObject guiKugel = (GameObject)Instantiate(kugelAuswahl[id], guiPosition, guiRotation);

					guiPosition.x += 2.4f;
					// This runs before the copy's Start, so the copy never registers in
					// kugelListe.
					guiKugel.GetComponent<kugel>().kugelWichtig = false;
					cleanGameObject(guiKugel.transform);
				}
				guiPosition.y -= 2.8f;
				guiPosition.x = -26f;
			}

			//Kugel create
			for(int i = 1; i <= count; i++){

				yield return new WaitForSeconds(6.0f/count);
				
				if(guiAnzeige == false){
					// Respawns without a GUI row add a random extra delay of 0 to 4 s per piece.
					yield return new WaitForSeconds(Random.Range (0.0f,4.0f));
				}
				//Zufall
				kugelPosition = new Vector3(Random.Range (-0.5f,0.5f),Random.Range (-0.5f,0.5f),0f);
				
				GameObject Kugel = (GameObject)Instantiate(kugelAuswahl[id], kugelPosition, kugelRotation);
				Kugel.GetComponent<kugel>().kugelWichtig = kugelIstWichtig[id];
				// Unimportant pieces lose their kugel component, so they never register or count
				// toward the win.
				if(!Kugel.GetComponent<kugel>().kugelWichtig){
					Destroy(Kugel.gameObject.GetComponent<kugel>());
				}
				
			}

		laufendeKugelSpawner -= 1;
		initialisiert = laufendeKugelSpawner == 0;
	}

	public IEnumerator createKugelAddon(){

			// The integer overload excludes the upper bound, so the index is 0 to 4;
			// kugelAddonAuswahl needs five entries. The same add-on is spawned twice, each time
			// after 3 to 8 s.
			int id = Random.Range(0,5);
			
			//Kugel create
			for(int i = 1; i <= 2; i++){


				yield return new WaitForSeconds(3.0f+Random.Range (0.0f,5.0f));
				
				
				//Zufall
				kugelPosition = new Vector3(Random.Range (-0.5f,0.5f),Random.Range (-0.5f,0.5f),0f);
				
				
				Instantiate(kugelAddonAuswahl[id], kugelPosition, kugelRotation);
				
				
			}

	}

	/// <summary>
	/// Adds each non-zero id from oneID's contact list that is missing from twoID's list into the
	/// first free entry after index 0. Example: one [3,5,0,0] into two [3,0,0,0] skips 3 and puts 5
	/// at index 1.
	/// </summary>
	public IEnumerator copyArrayOneIdIntoTwoId(int oneID, int twoID){
		if(oneID != 0 && twoID != 0){
			int[] one = kugelListe[oneID].objektKollision;
			int[] two = kugelListe[twoID].objektKollision;
			int counter = 0;
			bool enthalten = false;

			for(int i = 0; i < one.Length; i++){
				if(one[i] != 0){
					enthalten = false;
					counter = 0;
					for(int j = 0; j < two.Length; j++){
						if(one[i] == two[j]){
							// Jumping j past the end stops the scan; enthalten is now true, so the
							// next condition stops before it reads two[j].
							j = two.Length + 1;
							enthalten = true;
						}
						if(!enthalten && two[j] == 0 && counter == 0){
							counter = j;
						}
					}
					if(counter != 0 && !enthalten){
						two[counter] = one[i];
					}
				}
			}
		}
		// All the merging runs on the first step, inside StartCoroutine; this yield only ends the
		// coroutine.
		yield return null;
	}

	/// <summary>
	/// Receives a kugel's contact list. Id 0 points to the always-empty slot 0, and a repeated id
	/// finds its slot already null, so both are skipped.
	/// </summary>
	public void entferneObjekte(int[] ids){
		GetComponent<AudioSource>().PlayOneShot(shoot, 1);
		for(int i = 0; i < ids.Length; i++){
			if(kugelListe[ids[i]] != null){
				Instantiate(explosion, kugelListe[ids[i]].transform.position, kugelListe[ids[i]].transform.rotation);
				Destroy(kugelListe[ids[i]].gameObject);
				kugelListe[ids[i]] = null;
				etwasIstAnders = true;
			}
		}
	}
	
	/// <summary>
	/// Strips the physics and game components from a display copy and, recursively, from all its
	/// children, so it stays still and inert.
	/// </summary>
	private void cleanGameObject(Transform gameObjectToClean){
		//DistanceJoints löschen
		if(gameObjectToClean.gameObject.GetComponent<DistanceJoint2D>()){
			Destroy(gameObjectToClean.gameObject.GetComponent<DistanceJoint2D>());
		}
		//HingeJoints löschen
		if(gameObjectToClean.gameObject.GetComponent<HingeJoint2D>()){
			Destroy(gameObjectToClean.gameObject.GetComponent<HingeJoint2D>());
		}
		//Collider löschen
		if(gameObjectToClean.gameObject.GetComponent<Collider2D>()){
			Destroy(gameObjectToClean.gameObject.GetComponent<Collider2D>());
		}
		//Rigidbody löschen
		if(gameObjectToClean.gameObject.GetComponent<Rigidbody2D>()){
			Destroy(gameObjectToClean.gameObject.GetComponent<Rigidbody2D>());
		}
		//Kugel löschen
		if(gameObjectToClean.gameObject.GetComponent<kugel>()){
			Destroy(gameObjectToClean.gameObject.GetComponent<kugel>());
		}
		//KugelPosition löschen
		if(gameObjectToClean.gameObject.GetComponent<KugelPosition>()){
			Destroy(gameObjectToClean.gameObject.GetComponent<KugelPosition>());
		}

		
		foreach(Transform child in gameObjectToClean){
			cleanGameObject(child);
		}
	}
	
	private IEnumerator winGame(){
		if(!winGameStarted){
			winGameStarted = true;
		if(!showCanvas){
			//Timer stoppen
			normalGUICanvas.GetComponent<UI_GUI_Normal>().timerCounting = false;
			
			//Zeit speichern
			normalGUICanvas.GetComponent<UI_GUI_Normal>().saveCountTime();
			
			//ERreichtes LEvel speichern
			if(!multiplayer){
				// Single player only, and reachedLevel is only raised: at level 5 with
				// reachedLevel 3 it becomes 6.
				if(PlayerPrefs.GetInt("reachedLevel",1) < (PlayerPrefs.GetInt("level", 1) + 1)){
					PlayerPrefs.SetInt("reachedLevel", (PlayerPrefs.GetInt("level", 1) + 1));
				}
			}
			yield return new WaitForSeconds(0.5f);
			
			// This runs alongside winGame; the ten tags take about 0.9 s, which the 2 s wait
			// covers.
			StartCoroutine(destroyAllKugeln());
			
			yield return new WaitForSeconds(2f);

			bannerView.Show();
			showBanner = true;

			//Wenn neues Level dann GutGEmacht anzeigen sonst GameOver
			if(PlayerPrefs.GetInt("maxLevel", 220) >= (PlayerPrefs.GetInt("level", 1) + 1) || multiplayer){
				winTheLevelCanvas.enabled = true;
				if(!cheeringPlayed){
					GetComponent<AudioSource>().PlayOneShot(cheering, 0.6f);
					cheeringPlayed = true;
				}
			}else{
				gameOverCanvas.enabled = true;
				if(!cheeringPlayed){
					GetComponent<AudioSource>().PlayOneShot(cheering, 0.6f);
					cheeringPlayed = true;
				}
			}
			showCanvas = true;
			//Save Leaderboards
			//Allgemeine Bestenliste -> WEr braucht am wenigsten Zeit gesamt
			saveLeaderAllgemein();
		}
		}
	}
	
	private IEnumerator showWerbung(float time){
		showBanner = true;
		bannerView.Show();
		yield return new WaitForSeconds(time);
		bannerView.Hide();
		showBanner = false;
		startWerbung = false;
	}

	public void saveLeaderAllgemein(){
		//Save Leaderboards
		if(!leaderBoardSaved && Social.localUser.authenticated){
			long countTimeInMilSec = 0;
			
			int addTimeTotal = 0;
			// Sums timeForLevel1 to timeForLevelN, where N is maxLevel, counting 1200 for each
			// level without a stored value, then multiplies by 1000. With every value at its
			// default: 220 × 1200 × 1000 = 264,000,000.
			for(int j = 1; j <= PlayerPrefs.GetInt("maxLevel", 220); j++){
				addTimeTotal += PlayerPrefs.GetInt("timeForLevel" + j,1200);
			}
			countTimeInMilSec = addTimeTotal * 1000;
			Social.ReportScore(countTimeInMilSec, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
			});
		}
			// Set even when no one is signed in, so each level load tries at most once.
			leaderBoardSaved = true;
		
	}

	//Alle kugeln zerstören nach level
	public IEnumerator destroyAllKugeln(){
		// Ten tags are cleared one after another, 0.1 s apart.
		destroyAllKugelnByTag("Dreieck_RED");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Fuenfeck");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Kugel_BLACK");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Kugel_RED");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Quadrat_BLACK");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Kugel_Addon_0");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Kugel_Addon_1");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Kugel_Addon_2");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Kugel_Addon_3");
		yield return new WaitForSeconds(0.1f);
		destroyAllKugelnByTag("Kugel_Addon_4");
	}

	public void destroyAllKugelnByTag(string tagText){
		if(GameObject.FindGameObjectsWithTag(tagText) != null){
			GameObject[] gos = GameObject.FindGameObjectsWithTag(tagText);
			
			for(int i = 0; i < gos.Length;i++){
				if(gos[i] != null){
					// The shot sound plays once for each object found, not once per tag.
					GetComponent<AudioSource>().PlayOneShot(shoot, 1);
					Instantiate(explosion, gos[i].transform.position, gos[i].transform.rotation);
					Destroy(gos[i].gameObject);
				}
			}
		}
	}

	public IEnumerator playFlash(){
		flashImage.enabled = true;
		// Back to full alpha first, as the last flash left it faded out.
		flashImage.CrossFadeAlpha(1,0f,false);
		flashImage.CrossFadeAlpha(0,0.5f,false);
		// The wait is longer than the 0.5 s fade, so the image is already clear when it is
		// disabled.
		yield return new WaitForSeconds(1.0f);
		flashImage.enabled = false;
	}

}
