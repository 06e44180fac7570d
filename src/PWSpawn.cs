/*
 * Places pooled blocks at rising heights above the wheel. letSetUp creates the twelve blocks on
 * the first call, reuses them after that, and places each one, then passes the speed to
 * readyToPlay. A block returned through reuseThisBlock is hidden and placed above the last one
 * until blockToWin blocks have been placed.
 */
using UnityEngine;
public class PWSpawn : MonoBehaviour
{
    public PWControl pControl;

    public GameObject blPrefab;
    public GameObject _container;

    GameObject[] _Pool;
    int poolAmount = 12;

    int blockCount;
    int roof;

    float firstBlock = 6.0f;
    float moveSpeed;
    float lastBlockY;
    float timeToReach = 3.0f;

    public void letSetUp(bool firstTime)
    {
        roof = pControl.blockToWin;
        // 6 / 3 gives 2 world units per second, the rate PWControl raises wheel and camera.
        moveSpeed = firstBlock / timeToReach;

        if (firstTime)
        {
            _Pool = new GameObject[poolAmount];
            blockCount = 0;
        }

        lastBlockY = firstBlock;
        blockCount = 0;

        for (int i = 0; i < poolAmount; i++) {
            if (firstTime) {
                _Pool[i] = Instantiate(blPrefab);
                _Pool[i].transform.parent = _container.transform;
                _Pool[i].name = "Block";
            }
            setTheBlock(_Pool[i]);
        }
        pControl.readyToPlay(firstTime, moveSpeed);
    }

    public void reuseThisBlock(GameObject thatBlock)
    {
        thatBlock.SetActive(false);

        if (blockCount < roof) {
            setTheBlock(thatBlock);
        }
    }

    void setTheBlock(GameObject theBLock)
    {
        float distanceBetween = 1.6f;
        float distanceChange = 2.0f;

        if (blockCount >= 3 && blockCount < 7) {
            distanceBetween = 1.4f;
            distanceChange = 1.8f;
        } else if (blockCount >= 7 && blockCount < 12) {
            distanceBetween = 1.2f;
            distanceChange = 1.6f;
        } else if (blockCount >= 12 && blockCount < 15) {
            distanceBetween = 1.0f;
            distanceChange = 1.5f;
        } else if (blockCount >= 15) {
            distanceBetween = 0.8f;
            distanceChange = 1.4f;
        }

        float distanceToNextBl = Random.Range(distanceBetween, distanceChange);
        // Gaps are picked in seconds and scaled by speed: for the first three blocks, 1.6 to 2.0
        // seconds gives 3.2 to 4.0 units, shrinking later.
        float theNeedY = lastBlockY + (moveSpeed * distanceToNextBl);

        Vector2 thePos = new Vector2(0, theNeedY);
        theBLock.transform.position = thePos;
        // Integer Range excludes its maximum, so the type is 0 to 3.
        theBLock.GetComponent<PWBlock>().typeSet(Random.Range(0, 4));
        theBLock.SetActive(true);

        lastBlockY = theNeedY;
        blockCount++;
    }
}
