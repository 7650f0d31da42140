/*
 * Tracks, for an important piece, the same-tag pieces it touches, and triggers their removal once
 * the group is big enough. In Start it finds the object tagged gameMaster, takes the first free
 * slot from index 1 in kugelListe as its id, and sizes its contact list to twice kugelZielAnzahl.
 * Each ongoing contact adds the other piece's id, while a contact that starts or ends flags a
 * change, which makes gameMaster wipe every list. Each frame it merges its contacts into each
 * neighbour's list, and it removes its contacts when their count equals kugelZielAnzahl.
 */
using UnityEngine;
using System.Collections;

public class kugel : MonoBehaviour {

	//Essentials

	public int id;
	public bool etwasIstAnders = false;

	public bool kugelWichtig;
	private bool objektKollisionGeblockt; 

	private int objektKollisionCounter;

	private int syncCounter = 0;

	private gameMaster gameMaster;

	public int[] objektKollision;

	void Start () {
		GameObject gameMasterObjekt = GameObject.FindWithTag("gameMaster");

		if (gameMasterObjekt != null){
			gameMaster = gameMasterObjekt.GetComponent<gameMaster>();
		}

		ObjektInObjektListe();

		if(kugelWichtig){
			// Unimportant pieces keep a null list; every use of it is guarded by kugelWichtig.
			objektKollision = new int[gameMaster.kugelZielAnzahl*2];
		}
	}
	
	void Update () {
		if(kugelWichtig && !gameMaster.movingGlas){
			StartCoroutine(syncKollisionList());
			
			if(objektKollisionCounter == gameMaster.kugelZielAnzahl){
				entferneObjekt();
			}
		}
	}

	private IEnumerator syncKollisionList(){
		objektKollisionCounter = 0;
		if(kugelWichtig){
			if(!objektKollisionGeblockt){
				if(!gameMaster.etwasIstAnders){
					// Merging stops after 11 rounds, until cleanObjektKollision resets
					// syncCounter.
					if(syncCounter <= 10){
						for(int i = 0; i < objektKollision.Length; i++){
							if(objektKollision[i] != 0){
								StartCoroutine(gameMaster.copyArrayOneIdIntoTwoId(id,objektKollision[i]));
								objektKollisionCounter += 1;
							}
						}
						syncCounter += 1;
					}
					
				}else{
					cleanObjektKollision();
				}
				yield return null;
			}
		}
	}


	void OnCollisionStay2D(Collision2D col) {
		if(kugelWichtig){
			if (col.gameObject.CompareTag(tag) && !objektKollisionGeblockt){
				int idCol = col.gameObject.GetComponent<kugel>().id;

				int counter = 0;
				bool enthalten = false;
				bool counterGesetzt = false;

				//nach enthalten suchen
				for(int i = 0; i < objektKollision.Length; i++){

					if(objektKollision[i] == idCol){
						enthalten = true;
						// Jumping i past the end stops the scan; enthalten is now true, so the
						// next condition stops before it reads past the array.
						i = objektKollision.Length + 1;
					}
					if(!enthalten && objektKollision[i] == 0 && !counterGesetzt){
						counter = i;
						counterGesetzt = true;
					}
				}
				if(!enthalten && counterGesetzt){
					objektKollision[counter] = idCol;
				}
			}
		}
	}

	void OnCollisionEnter2D(Collision2D col) {
		if(kugelWichtig){
			if (col.gameObject.CompareTag(tag)){
				etwasIstAnders = true;
			}

		}
	}

	void OnCollisionExit2D(Collision2D col) {
	if(kugelWichtig){
			if (col.gameObject.CompareTag(tag)){
				etwasIstAnders = true;
			}
		}
	}

	private void ObjektInObjektListe(){
		if(kugelWichtig){
			// The search starts at 1 because id 0 marks an empty contact entry.
			for(int j = 1; j < gameMaster.kugelListe.Length;j++){
				if(gameMaster.kugelListe[j] == null){
					gameMaster.kugelListe[j] = GetComponent<kugel>();
					id = j;
					j = gameMaster.kugelListe.Length + 1;
				}
			}
		}
	}

	public void cleanObjektKollision(){
		objektKollisionGeblockt = true;

		System.Array.Clear(objektKollision, 0, objektKollision.Length);
		objektKollisionCounter = 0;
		
		etwasIstAnders = false;
		objektKollisionGeblockt = false;
		syncCounter = 0;
	}

	public void entferneObjekt(){
		gameMaster.entferneObjekte(objektKollision);
	}

}
