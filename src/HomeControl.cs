/*
 * Home menu that starts ads, dims races not yet unlocked by saved progress, and loads a chosen
 * race's scene behind a loading overlay; Escape quits the app.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class HomeControl : MonoBehaviour {

	public GameObject _Loading;
	public Image[] races;
	private int prg;

	void Start () {
		GoogleMobileAd.Init ();
		checkProgress ();
	}

	void checkProgress(){

		if (PlayerPrefs.HasKey(MyCommon.progressKey)) {
			prg = PlayerPrefs.GetInt(MyCommon.progressKey);
		}

		// With no saved key prg stays 0, so only race 0 is bright; e.g. prg 2 lights races 0 to 2
		// and leaves the rest at 20% alpha.
		for (int i=0; i<races.Length; i++) {
			if(prg >= i){ // the first race is always unlocked
				races[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			}
			else{
				races[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.2f);
			}
		}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}

	public void pickARace(int id){
		if (prg >= id) {
			// pick this level
			MyCommon.playingRace = id;
			string scene = "Game" + id.ToString ();
			StartCoroutine (toAScene(scene));
		}
		else {
			new MobileNativeMessage("Locked", "Complete previous game to unlock");
		}
	}
	
	IEnumerator toAScene(string sn){
		_Loading.SetActive (true);
		// Waiting one frame lets the loading overlay draw before the blocking scene load.
		yield return new WaitForEndOfFrame();
		SceneManager.LoadScene (sn);
	}
}
