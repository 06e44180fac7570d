/*
 * Single-tap mini-game: any tap wins only if it lands on theCorrect collider, and either way stops
 * the countdown started in OnEnable.
 */
using UnityEngine;
public class TO1Correct : MonoBehaviour
{
    public Collider2D theCorrect;
    public TOTimer timer;
    public TOControl tControl;
    public float myTime = 10.0f;

    void OnEnable() {
        timer.StartCountDown(myTime, true);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(tapPos);
            if (theCorrect == col) {
                tControl.OnMiniResult(true);
            } else {
                tControl.OnMiniResult(false);
            }
            timer.StopCount();
        }
    }
}
