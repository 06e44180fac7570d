/*
 * Countdown shared by the minis: shrinks a bar and shows whole seconds left, then reports a
 * time-out, or in non-normal mode a success, unless StopCount came first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TOTimer : MonoBehaviour {

	public TOControl tControl;
	private float endTime, totalTime;
	private float fullScale = 520f;
	public RectTransform theScale;
	public bool counting;
	public Text txtCount;
	private bool normalCount = true;

	public void StartCountDown(float limit, bool cNormal){
		normalCount = cNormal;
		totalTime = limit;
		endTime = Time.time + totalTime;
		if (theScale) {
			theScale.sizeDelta = new Vector2(fullScale, theScale.sizeDelta.y);
		}
		if (txtCount) {
			txtCount.text = ((int)totalTime).ToString();
		}
		counting = true;
	}

	void Update () {
		if (counting) {
			if (endTime > Time.time) {
				if (theScale) {
					// Width is the remaining fraction of fullScale; e.g. 2.5 of 10 seconds left
					// gives 520 * 2.5 / 10 = 130.
					float newX = (endTime - Time.time) * fullScale / totalTime;
					theScale.sizeDelta = new Vector2 (newX, theScale.sizeDelta.y);
				}
				if (txtCount) {
					// Adding 1 rounds up, so 2.5 seconds left shows 3.
					int theCount = (int)(endTime-Time.time) + 1;
					txtCount.text = theCount.ToString();
				}
			} else {
				counting = false;
				if(normalCount){
					tControl.OnTimeUp();
				}
				else{
					// time ran out without a tap, which means SUCCESS
					tControl.OnMiniResult(true);
				}
			}
		}
	}

	public void StopCount(){
		counting = false;
	}
}
