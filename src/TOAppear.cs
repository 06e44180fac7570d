/*
 * Memory mini game: pool objects appear one at a time in random order, 0.6 seconds apart, and must
 * be tapped in reverse order of appearance before the timer ends. Each correct tap hides its
 * object; a wrong tap, or clearing them all, reports to the controller and stops the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TOAppear : MonoBehaviour {

	public randomizeArray rdma;
	public GameObject[] pool;
	public GameObject[] cls;
	private int tapCount;
	public TOTimer timer;		//reset this one first
	public TOControl tControl;
	public float myTime = 10f;

	void OnEnable () {
		tapCount = 0; 
		timer.StartCountDown (myTime, true);
		foreach (GameObject go in pool) {
			go.SetActive(false);
		}
		StartCoroutine (makeNewQuestion ());	
	}
	
	IEnumerator makeNewQuestion () {

		cls = new GameObject[pool.Length];
		int[] rdi = rdma.creatAnSimpleIntArray (pool.Length);
		rdi = rdma.shuffleInt (rdi);

		yield return new WaitForSeconds(0.6f);
		for (int i = 0; i < pool.Length; i++) {
			cls[i] = pool[rdi[i]];
			cls[i].SetActive (true);
			GetComponent<AudioSource> ().Play ();
			yield return new WaitForSeconds(0.6f);
		}

	}

	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Vector2 tapPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// cls slots stay null until their object appears, so any tap before the last one shows
			// counts as wrong. E.g. with three objects the first tap must hit cls[2], the last
			// revealed.
			if(cls[cls.Length-1-tapCount] && cls[cls.Length-1-tapCount].GetComponent<Collider2D>() == Physics2D.OverlapPoint (tapPoint)){

				cls[cls.Length-1-tapCount].SetActive(false);
				GetComponent<AudioSource> ().Play ();
				tapCount++;
				if(tapCount >= pool.Length){
					// right tap
					timer.StopCount();
					tControl.OnMiniResult(true);
				}
			}
			else{
				// wrong tap
				tControl.OnMiniResult(false);
				timer.StopCount();
			}
		}
	}
}
