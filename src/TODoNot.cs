/*
 * Don't-tap mini: any click fails; if the timer runs out untouched it reports success.
 */
using UnityEngine;

public class TODoNot : MonoBehaviour {

	public TOControl tControl;
	public TOTimer timer;
	public float myTime = 12f;

	void OnEnable () {
		timer.StartCountDown (myTime, false);
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			tControl.OnMiniResult(false);
			timer.StopCount();

		}
	}
}
