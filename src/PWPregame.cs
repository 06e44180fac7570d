/*
 * Loops a tutorial hint: after a 0.3-second pause the hand slides to one side while the wheel
 * turns to match, then the coroutine restarts itself with the direction flipped.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class PWPregame : MonoBehaviour
{
    public RectTransform theHand;
    public float showTime = 0.8f;
    public GameObject theWheel;

    void Start()
    {
        StartCoroutine(moveTheHand(true));
    }

    IEnumerator moveTheHand(bool toLeft)
    {
        yield return new WaitForSeconds(0.3f);
        float tgHandX = -100;
        float tgAng = -90;
        if (!toLeft) {
            tgHandX = 100;
            tgAng = 0;
        }
        theHand.DOAnchorPos(new Vector2(tgHandX, 15), showTime);
        theWheel.transform.DORotate(new Vector3(0, 0, tgAng), showTime);
        yield return new WaitForSeconds(showTime);
        StartCoroutine(moveTheHand(!toLeft));
    }
}
