/*
 * Runs the sequence of mini games, enabling one at a time; each mini reports back through
 * OnMiniResult, OnTimeUp or LastTapFalse. A success moves to the next mini after half a second; a
 * failure or time-out shows the lose panel with a reason, and clearing every mini shows the win
 * panel and records progress. Either ending then shows an interstitial ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TOControl : MonoBehaviour {

	public GameObject _PlayUI, _Win, _Lose;
	public GameObject[] minis;
	private int roundCount;
	public Text reasonText;
	public AudioClip[] soundFX;		// 0: good 1: fail

	void Start () {

		// The ad is loaded at scene start so it is ready when the game ends.
		GoogleMobileAd.LoadInterstitialAd();
		aNewGame();
	}

	public void aNewGame() {
		_Lose.SetActive (false);
		foreach (GameObject go in minis) {
			go.SetActive(false);
		}
		roundCount = 0;
		minis [roundCount].SetActive (true);
		_PlayUI.SetActive (true);
	}

	public void OnTimeUp(){
		minis [roundCount].SetActive (false);
		_PlayUI.SetActive (false);
		StartCoroutine (makeGameOver (false, "time's up"));
	}

	public void OnMiniResult(bool success){
		// The current mini is hidden before roundCount changes, so the right one is turned off.
		minis [roundCount].SetActive (false);
		_PlayUI.SetActive (false);

		if (success) {
			GetComponent<AudioSource>().clip = soundFX[0];
			roundCount++;
			if (roundCount >= minis.Length) {
				//reach the end
				StartCoroutine(makeGameOver(true, string.Empty));
			}
			else{
				StartCoroutine(callNextTap());
			}
		}
		else{
			GetComponent<AudioSource>().clip = soundFX[1];
			StartCoroutine (makeGameOver (false, "not correct"));
		}
		// Plays whichever clip the branch above chose.
		GetComponent<AudioSource> ().Play ();
	}

	public void LastTapFalse(int tapped){
		minis [roundCount].SetActive (false);
		_PlayUI.SetActive (false);
		GetComponent<AudioSource>().clip = soundFX[1];
		GetComponent<AudioSource> ().Play ();
		StartCoroutine (makeGameOver (false, "you tapped " + tapped.ToString() + " times"));
	}

	IEnumerator callNextTap(){
		// Callback for next mini after a short delay
		yield return new WaitForSeconds (0.5f);
		minis [roundCount].SetActive (true);
		_PlayUI.SetActive (true);
	}

	IEnumerator makeGameOver(bool win, string loseText){
		yield return new WaitForSeconds (0.5f);
		if (win) {
			_Win.SetActive (true);
			MyCommon.ARaceComplete();
		}
		else {
			_Lose.SetActive (true);
			reasonText.text = loseText;
		}
		StartCoroutine (callShowAd(0.6f, false));
	}

	IEnumerator callShowAd(float delay, bool andLoadNew){
		yield return new WaitForSeconds (delay);

		GoogleMobileAd.ShowInterstitialAd ();

		if (andLoadNew) {
			GoogleMobileAd.LoadInterstitialAd();
		}
	}
}
