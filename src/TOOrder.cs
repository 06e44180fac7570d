/*
 * Mini game where the colliders in objOrder must be tapped in array order before time runs out; a
 * wrong tap fails at once.
 */
using UnityEngine;

public class TOOrder : MonoBehaviour {

	public Collider2D[] objOrder;
	private int tapCount;
	public TOTimer timer;		//reset this one first
	public TOControl tControl;
	public float myTime = 10f;
	
	void OnEnable () {
		tapCount = 0; 
		timer.StartCountDown (myTime, true);
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Vector2 tapPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// OverlapPoint gives null over empty space, which counts as a wrong tap.
			if(objOrder[tapCount] == Physics2D.OverlapPoint (tapPoint)){
				// correct object
				tapCount++;
				if(tapCount >= objOrder.Length){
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
