/*
 * Runs one round of a wheel game. Start shows loading and asks the spawner to lay out blocks, and
 * the spawner calls readyToPlay back to enter Idle. The first press starts play; horizontal drags
 * then spin the wheel while wheel and camera rise at the spawner's speed. Reaching blockToWin
 * catches or one miss runs makeGameOver, which shows the result and an interstitial ad, and retry
 * asks the spawner to reset.
 */
using UnityEngine;
using System.Collections;
public class PWControl : MonoBehaviour
{
    enum PWState { Prepare, Idle, Playing, Over }
    /// <summary>
    /// Gates input and scoring; it stays at Prepare until readyToPlay sets Idle, so presses during
    /// loading change nothing.
    /// </summary>
    PWState currentState;

    public GameObject _Pregame;
    public GameObject _Playlayout;
    public GameObject _Win;
    public GameObject _Lose;
    public GameObject _WHEEL;
    public GameObject _Cam;
    public GameObject _Loading;
    public PWSpawn _Spawnner;

    /// <summary>
    /// Degrees of wheel rotation per screen pixel of horizontal drag.
    /// </summary>
    public float xToAng = 5.0f;
    float lastPoint;

    public int blockToWin = 30;
    float fallSpeed;

    bool dragging = false;

    public AudioClip[] soundFX;
    public int theScore;

    void Start()
    {
        _Cam = Camera.main.gameObject;
        _Loading.SetActive(true);
        _Pregame.SetActive(false);
        _Playlayout.SetActive(false);

        GoogleMobileAd.LoadInterstitialAd();
        _Spawnner.letSetUp(true);
    }

    /// <summary>
    /// Resets camera, wheel and score so a retry starts from the same layout as the first round.
    /// </summary>
    public void readyToPlay(bool first, float theSpeed)
    {
        _Cam.transform.position = new Vector3(0, 0, -20);
        _WHEEL.transform.position = new Vector3(0, -2, 0);
        fallSpeed = theSpeed;
        theScore = 0;

        _Loading.SetActive(false);
        _Pregame.SetActive(true);
        _Playlayout.SetActive(true);

        currentState = PWState.Idle;
    }

    public void aBlockCatch()
    {
        if (currentState == PWState.Playing)
        {
            GetComponent<AudioSource>().clip = soundFX[0];
            GetComponent<AudioSource>().Play();

            theScore++;
            if (theScore >= blockToWin)
            {
                StartCoroutine(makeGameOver(true));
            }
        }
    }

    public void failCatch()
    {
        if (currentState == PWState.Playing)
        {
            GetComponent<AudioSource>().clip = soundFX[1];
            GetComponent<AudioSource>().Play();
            StartCoroutine(makeGameOver(false));
        }
    }

    IEnumerator makeGameOver(bool uWin)
    {
        // Setting Over before the delay makes later catch or fail calls do nothing, so a round's
        // result is decided once.
        currentState = PWState.Over;
        dragging = false;
        _Playlayout.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        if (uWin)
        {
            MyCommon.ARaceComplete();
            _Win.SetActive(true);
            StartCoroutine(callShowAd(0.7f, false));
        }
        else
        {
            _Lose.SetActive(true);
            StartCoroutine(callShowAd(0.5f, true));
        }
    }

    public void clickRetry()
    {
        _Lose.SetActive(false);
        _Spawnner.letSetUp(false);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //The play act only have 1 touch control
            if (currentState == PWState.Idle)
            {
                _Pregame.SetActive(false);
                currentState = PWState.Playing;
            }

            // Both checks run in the same frame, so the press that leaves Idle also begins the
            // first drag.
            if (currentState == PWState.Playing)
            {
                //control the wheel
                lastPoint = Input.mousePosition.x;
                dragging = true;
            }
        }

        if (dragging)
        {
            Vector3 thePos = _WHEEL.transform.eulerAngles;
            // Example: a 10-pixel move right with xToAng 5 adds 50 degrees to z.
            float unitChange = Input.mousePosition.x - lastPoint;
            thePos.z += unitChange * xToAng;
            _WHEEL.transform.eulerAngles = thePos;
            lastPoint = Input.mousePosition.x;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // The release is only handled while Playing; makeGameOver ends a drag still held when
            // the round ends.
            if (currentState == PWState.Playing)
            {
                dragging = false;
            }
        }

        // Wheel and camera rise by the same amount each frame, so the wheel keeps its place on
        // screen.
        if (currentState == PWState.Playing)
        {
            moveUpSpeed(_WHEEL);
            moveUpSpeed(_Cam);
        }
    }

    void moveUpSpeed(GameObject theObject)
    {
        Vector3 thePos = theObject.transform.position;
        thePos.y += fallSpeed * Time.deltaTime;
        theObject.transform.position = thePos;
    }

    /// <summary>
    /// Only the losing path requests a new interstitial right after showing one.
    /// </summary>
    IEnumerator callShowAd(float delay, bool andLoadNew)
    {
        yield return new WaitForSeconds(delay);
        GoogleMobileAd.ShowInterstitialAd();
        if (andLoadNew)
        {
            GoogleMobileAd.LoadInterstitialAd();
        }
    }
}
