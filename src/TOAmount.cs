/*
 * Counting mini-game: enabling resets the count and starts the countdown, each tap on BTJung adds
 * one, and BTFinish stops the timer, reporting a win only for exactly 39 taps, otherwise passing
 * the count on. Other taps are ignored.
 */
using UnityEngine;
public class TOAmount : MonoBehaviour
{
    int tapCount;
    int amount = 39;
    public float myTime = 10.0f;
    public TOTimer timer;
    public TOControl tControl;

    public Collider2D BTJung;
    public Collider2D BTFinish;

    void OnEnable() {
        tapCount = 0;
        timer.StartCountDown(myTime, true);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(tapPos);

            if (BTJung == col) {
                tapCount++;
            } else if (BTFinish == col) {
                timer.StopCount();
                if (tapCount == amount) {
                    tControl.OnMiniResult(true);
                } else {
                    tControl.LastTapFalse(tapCount);
                }
            }
        }
    }
}
